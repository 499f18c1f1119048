/// <summary>
/// Saved play state; each part is the JSON text its owner writes and reads.
/// </summary>
public class PlayControllerSaveData
{
    public string LevelInfo;
    public string GuideInfo;
    public string ExtraInfo;
    public string FinishData;
}
