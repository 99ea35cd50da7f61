#pragma warning disable 0169

public class LevelType
{
    public enum TypeID
    {
        Normal,
        Mini,
        Activity,
        // The main levels, which tell the story: the same levels as Normal.
        Story = Normal
    }

    public static TypeID GetLevelType(int levelIndex)
    {
        // This is integer division: index 998 gives Normal, 999 gives Mini, and 1999 gives
        // Activity.
        int lowestDigit = ( levelIndex + 1 ) / 1000;
        return (TypeID)lowestDigit;
    }
}
