using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Bonus word result of a swap that solved no answer. State is Extra when a new bonus word was
/// found, Used when only known ones were spelled, Error when the swap spelled nothing.
/// </summary>
public class ExtraInfoData
{
    public ExtraState State = ExtraState.Error;
    // New bonus words only.
    public List<string> ExtraWordList = new List<string>();
    // The board copy with TempExtraState set on the cards of bonus word rows.
    public List<WordCellPlayData> Map = new List<WordCellPlayData>();
}
