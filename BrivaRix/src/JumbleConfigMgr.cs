using System.Collections.Generic;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The level table (packs, chapters, levels) from Resources "Config/Levels", and the card layout
/// numbers of the play board.
/// </summary>
public class JumbleConfigMgr : Singleton<JumbleConfigMgr>
{
    private const string LevelsPath = "Config/Levels";

    // Card height.
    public float cellH = 100f;
    // Step from one column to the next.
    public float onceAdd = 110f;
    // Half a column step; columns are centred as -(n - 1) * halfAdd + col * onceAdd.
    public float halfAdd = 55f;
    // Gap between rows.
    public float yLen = 20f;

    public List<PackConfig> Packs = new List<PackConfig>();

    private Dictionary<int, LevelConfig> levels = new Dictionary<int, LevelConfig>();
    private bool loaded;

    /// <summary>
    /// Loads the level table on the first call. Level ids are given here, 1 to N in the order of
    /// packs, chapters and levels; ids in the file are not used.
    /// </summary>
    public void Init()
    {
        if (loaded)
        {
            return;
        }
        loaded = true;
        TextAsset text = Resources.Load(LevelsPath, typeof(TextAsset)) as TextAsset;
        Packs = JsonConvert.DeserializeObject<List<PackConfig>>(text.text);
        int levelId = 0;
        foreach (PackConfig pack in Packs)
        {
            foreach (ChapterConfig chapter in pack.Chapters)
            {
                foreach (LevelConfig level in chapter.Levels)
                {
                    levelId++;
                    level.LevelId = levelId;
                    levels[levelId] = level;
                }
            }
        }
    }

    /// <summary>
    /// The config of a level, or null if there is none.
    /// </summary>
    public NewLevel GetLevel(int levelId)
    {
        Init();
        LevelConfig level;
        levels.TryGetValue(levelId, out level);
        return level;
    }
}

public class PackConfig
{
    public string Name = string.Empty;
    public List<ChapterConfig> Chapters = new List<ChapterConfig>();
}

public class ChapterConfig
{
    public string Name = string.Empty;
    public string BgResourcesId = string.Empty;
    public List<RewardItem> RewardItemList = new List<RewardItem>();
    public List<LevelConfig> Levels = new List<LevelConfig>();
}

/// <summary>
/// A level of the table with the reward for finishing it.
/// </summary>
public class LevelConfig : NewLevel
{
    public List<RewardItem> RewardItemList = new List<RewardItem>();
}
