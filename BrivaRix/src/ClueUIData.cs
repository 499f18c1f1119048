/// <summary>
/// Result of a clue: whether it revealed the theme, and the theme as it shows now.
/// </summary>
public class ClueUIData
{
    public bool State;
    public string ThemeInfo = string.Empty;
}
