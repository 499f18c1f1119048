using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Result of a hint: the ids of the hinted pair and the board.
/// </summary>
public class HintUIData
{
    public List<int> IdList = new List<int>();
    public List<WordCellPlayData> Map = new List<WordCellPlayData>();
}
