using System.Collections.Generic;

/// <summary>
/// 包、章节、关卡的公共数据。SubjectId：包 100000+n，章节 200000+n，关卡 300000+n
/// </summary>
public class LevelData
{
    public int SubjectId;
    public LevelDataDegreeType Degree;
    public string BgResourcesId = string.Empty;
    public List<RewardItem> RewardItemList = new List<RewardItem>();
}

public class Chapter
{
    public LevelData ChapterInfo;
    public LevelData MinLevel;
    public LevelData MaxLevel;
    public List<LevelData> LevelDataList = new List<LevelData>();
}

public class Pack
{
    public LevelData PackInfo;
}

public class RewardItem
{
    public int ItemId;
    public int Count;
}

/// <summary>
/// 数据的层级：字母关卡、单词、多词
/// Ordered as the packs, chapters and levels use them; a map slot that holds no level keeps the first and plays
/// nothing when tapped.
/// </summary>
public enum LevelDataDegreeType
{
    MultiWord,
    SingleWord,
    Letter,
}
