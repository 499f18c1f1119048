using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Result of a swap: State is true when a word was solved and Map is then the new board;
/// otherwise ExtraInfo holds the bonus word result and its board.
/// </summary>
public class UseKeyUIData
{
    public bool State;
    public List<WordCellPlayData> Map = new List<WordCellPlayData>();
    public ExtraInfoData ExtraInfo = new ExtraInfoData();
}
