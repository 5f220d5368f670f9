/// <summary>
/// Maps the four difficulty ids, 3 to 6, to display names and back. The reverse lookup compares its
/// input against each name the forward mapping produces, so the two directions always agree.
/// </summary>
public class DifficultyMapper
{
    public const int EASY_DIFFICULTY = 3;
    public const int MEDIUM_DIFFICULTY = 4;
    public const int HARD_DIFFICULTY = 5;
    public const int INSANE_DIFFICULTY = 6;

    /// <summary>
    /// Any id outside 3 to 6 gives an empty string, and FacebookGameMetadata throws when it
    /// resolves a score table from that name.
    /// </summary>
    public string GetDifficultyNameFromId(int currentDifficulty)
    {
        switch (currentDifficulty)
        {
            case EASY_DIFFICULTY:
                return "Easy";
            case MEDIUM_DIFFICULTY:
                return "Medium";
            case HARD_DIFFICULTY:
                return "Hard";
            case INSANE_DIFFICULTY:
                return "Insane";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The comparison is ordinal and case-sensitive, so "easy" or null returns -1.
    /// </summary>
    internal int GetDifficultyIdFromName(string difficulty)
    {
        if (GetDifficultyNameFromId(EASY_DIFFICULTY).Equals(difficulty))
        {
            return EASY_DIFFICULTY;
        }
        if (GetDifficultyNameFromId(MEDIUM_DIFFICULTY).Equals(difficulty))
        {
            return MEDIUM_DIFFICULTY;
        }
        if (GetDifficultyNameFromId(HARD_DIFFICULTY).Equals(difficulty))
        {
            return HARD_DIFFICULTY;
        }
        if (GetDifficultyNameFromId(INSANE_DIFFICULTY).Equals(difficulty))
        {
            return INSANE_DIFFICULTY;
        }
        return -1;
    }
}
