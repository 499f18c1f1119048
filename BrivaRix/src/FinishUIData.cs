using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;

/// <summary>
/// Summary of a finished level for the completion screen.
/// </summary>
public class FinishUIData
{
    public int LevelId;
    public string ThemeInfo = string.Empty;
    public int TryNumber;
    // Seconds of play.
    public int PlayTime;
    public List<WordShowInfo> AnswerList = new List<WordShowInfo>();
    public List<string> ChooseWordList = new List<string>();
    public List<string> ExtraList = new List<string>();
    public int MaxComboTimes;
}
