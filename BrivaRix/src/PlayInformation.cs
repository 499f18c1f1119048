using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Progress of the level being played: tries, play time, solved and bonus words, combos.
/// </summary>
public class PlayInformation
{
    public int TryNumber;
    // Seconds of play, brought up to date by SetPlayTime.
    public float PlayTime;
    public List<string> ChooseWordList = new List<string>();
    public List<string> ExtraList = new List<string>();
    public int MaxComboTimes;
    public int NowComboTimes;

    // Time of the last SetPlayTime; not saved, so time away from the game is not counted.
    private float lastMark = Time.realtimeSinceStartup;

    /// <summary>
    /// Adds the time since the last call (or since the start or restore) to PlayTime.
    /// </summary>
    public void SetPlayTime()
    {
        float now = Time.realtimeSinceStartup;
        if (now > lastMark)
        {
            PlayTime += now - lastMark;
        }
        lastMark = now;
    }

    public void AddComboTimes()
    {
        NowComboTimes++;
        if (NowComboTimes > MaxComboTimes)
        {
            MaxComboTimes = NowComboTimes;
        }
    }

    public void ResetCombo()
    {
        NowComboTimes = 0;
    }

    public string GetSaveData()
    {
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Restores the saved progress; empty text leaves this one as it is.
    /// </summary>
    public void SetSaveData(string info)
    {
        if (!string.IsNullOrEmpty(info))
        {
            JsonConvert.PopulateObject(info, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }
}
