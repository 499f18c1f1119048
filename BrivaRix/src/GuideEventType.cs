/// <summary>
/// What starts a guide; the values are the event types stored in the guide config.
/// </summary>
public enum GuideEventType
{
    LevelEvent = 0,
    ExtraEvent = 1,
}
