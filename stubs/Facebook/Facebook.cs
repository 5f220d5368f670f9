// Stand-in of the Facebook SDK's types: the HTTP methods, the callback and its result.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}
