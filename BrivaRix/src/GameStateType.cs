/// <summary>
/// State of the level being played.
/// </summary>
public enum GameStateType
{
    None,
    Gaming,
    // Spelling kept as the callers use it.
    Finsih,
}
