/// <summary>
/// State of the bonus word chest shown on the play screen.
/// </summary>
public enum ExtraStateType
{
    None,
    Full,
}
