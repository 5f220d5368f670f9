/// <summary>
/// Holds only an empty constructor; it has no state or behaviour.
/// </summary>
public class PerformBuild
{
	public PerformBuild ()
	{
	}
}
