/*
 * Builds the chapter tables from the LabChapter JSON resource. Init sets up the serializer
 * settings and then loads the config. Analysis fills ChapterLibrary with one ChapterBaseInfo per
 * non-null entry, and LevelToChapterInfo with the chapter of each level. ChapterBaseInfo holds the
 * raw ChapterConfigInfo together with its expanded level list and its background effect names.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

public class LevelShowController : Singleton<LevelShowController>
{
    /// <summary>
    /// 章节库
    /// </summary>
    public Dictionary<int, ChapterBaseInfo> ChapterLibrary = new Dictionary<int, ChapterBaseInfo>();

    /// <summary>
    /// 每个关卡对应的章节ID
    /// </summary>
    public Dictionary<int, int> LevelToChapterInfo = new Dictionary<int, int>();

    /// <summary>
    /// Static, so it is shared across instances; it stays null until Init assigns it.
    /// </summary>
    private static JsonSerializerSettings tempJsonSerializerSettings = null;

    public void Init()
    {
        tempJsonSerializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects };
        LoadConfig();
    }

    private void LoadConfig()
    {
        // A missing config file yields an empty string, which deserializes to null and then throws
        // when enumerated.
        Analysis(JsonConvert.DeserializeObject<Dictionary<int, ChapterConfigInfo>>(GetConfigFile("LabChapter"), tempJsonSerializerSettings));
    }

    private string GetConfigFile(string tempName)
    {
        string result = string.Empty;
        // The name is a path under a Resources folder, without a file extension.
        TextAsset tempText = Resources.Load("ChapterConfig/" + tempName, typeof(TextAsset)) as TextAsset;
        if (tempText != null)
        {
            result = tempText.text;
        }
        return result;
    }

    private void Analysis(Dictionary<int, ChapterConfigInfo> chapterConfigLibrary)
    {
        //初始化章节库
        ChapterLibrary.Clear();
        Dictionary<int, ChapterConfigInfo>.Enumerator e = chapterConfigLibrary.GetEnumerator();
        while (e.MoveNext())
        {
            if (e.Current.Value != null)
            {
                int tempKey = e.Current.Key;
                if (!ChapterLibrary.ContainsKey(tempKey))
                {
                    ChapterBaseInfo tempBaseInfo = new ChapterBaseInfo();
                    tempBaseInfo.Id = tempKey;
                    tempBaseInfo.config = e.Current.Value;
                    // The dictionary key is the authoritative chapter ID and overwrites any Id
                    // read from the JSON value.
                    tempBaseInfo.config.Id = tempKey;
                    //整理每个章节的关卡
                    var levelArray = tempBaseInfo.config.LevelIdInfo.Split('|');
                    // LevelIdInfo is an inclusive "start|end" range, so "1|20" adds levels 1
                    // through 20. If start is greater than end, no levels are added. A value
                    // without a '|' throws on index 1, and a non-numeric part throws on
                    // conversion.
                    int start = System.Convert.ToInt32(levelArray[0]);
                    int end = System.Convert.ToInt32(levelArray[1]);
                    for (int i = start; i <= end; i++)
                    {
                        int temp = i;
                        //检测关卡未加问题
                        if (!tempBaseInfo.levelId.Contains(temp))
                        {
                            tempBaseInfo.levelId.Add(temp);
                        }
                        //检测关卡章节对应表格中是否加入错误关卡
                        if (LevelToChapterInfo.ContainsKey(temp))
                        {
                            LevelToChapterInfo[temp] = tempKey;
                        }
                        else
                        {
                            LevelToChapterInfo.Add(temp, tempKey);
                        }
                    }
                    //整理需要展示对应背景的特效
                    levelArray = tempBaseInfo.config.BgEffect.Split('|');
                    // Effect names are deduplicated but empty segments are still kept.
                    for (int i = 0, iMax = levelArray.Length; i < iMax; i++)
                    {
                        // An empty BgEffect splits into one empty string, so EffectList then holds
                        // a single empty entry.
                        if (!tempBaseInfo.EffectList.Contains(levelArray[i]))
                        {
                            tempBaseInfo.EffectList.Add(levelArray[i]);
                        }
                    }
                    ChapterLibrary.Add(tempKey, tempBaseInfo);
                }
            }
        }
    }
}

/// <summary>
/// 章节库数据结构
/// </summary>
public class ChapterBaseInfo
{
    public ChapterConfigInfo config;
    /// <summary>
    /// Analysis always replaces this default with the chapter's dictionary key.
    /// </summary>
    public int Id = 1;
    public List<int> levelId = new List<int>();
    public List<string> EffectList = new List<string>();

    public ChapterBaseInfo()
    {
    }
}

/// <summary>
/// 章节配置
/// </summary>
public class ChapterConfigInfo
{
    public string NameId = string.Empty;
    public string PackageNameId = string.Empty;
    /// <summary>
    /// Holds the '|'-separated start and end levels that Analysis expands.
    /// </summary>
    public string LevelIdInfo = string.Empty;
    public string BgId = string.Empty;
    /// <summary>
    /// Holds effect names separated by '|'.
    /// </summary>
    public string BgEffect = string.Empty;
    public int PackageId;
    public int ThemeType;
    public int LevelAward;
    public int ChapterAward;
    public int Id = 1;

    public ChapterConfigInfo()
    {
    }
}
