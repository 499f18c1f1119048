using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Board for building the play view: rows bottom first, and the theme as it shows now.
/// </summary>
public class LayoutUIData
{
    public List<List<WordCellPlayData>> Map = new List<List<WordCellPlayData>>();
    public string ThemeInfo = string.Empty;
}
