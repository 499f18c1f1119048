using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Result of a super hint: the ids of the marked cards and the board.
/// </summary>
public class SuperHintUIData
{
    public List<int> IdList = new List<int>();
    public List<WordCellPlayData> Map = new List<WordCellPlayData>();
}
