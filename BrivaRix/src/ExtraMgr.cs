using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Bonus words and the chest they fill. Each bonus word counts once over the whole game; a full
/// chest pays one coin per word it needs, and the next chest needs the next threshold.
/// </summary>
public class ExtraMgr : Singleton<ExtraMgr>
{
    private class ExtraSaveData
    {
        public List<string> FoundWords = new List<string>();
        public int ExtraCount;
        public int CollectTimes;
    }

    // Thresholds last passed to GetExtraFullNumber; CloudCollectNumber and CollectExtra use them.
    private string thresholds = "10|20|30|40|50";
    private ExtraSaveData data = new ExtraSaveData();

    /// <summary>
    /// Words in the current chest.
    /// </summary>
    public int GetExtraCount()
    {
        return data.ExtraCount;
    }

    /// <summary>
    /// Bonus words found in all.
    /// </summary>
    public int GetUsedExtraCount()
    {
        return data.FoundWords.Count;
    }

    /// <summary>
    /// Words the current chest needs. With "10|20|30" the first chest needs 10, the second 20,
    /// and every chest after that 30.
    /// </summary>
    public int GetExtraFullNumber(string thresholds)
    {
        this.thresholds = thresholds;
        return CloudCollectNumber();
    }

    /// <summary>
    /// Coins a full chest pays: one per word it needs.
    /// </summary>
    public int CloudCollectNumber()
    {
        List<int> numbers = thresholds.Split('|').Select(int.Parse).ToList();
        return numbers[System.Math.Min(data.CollectTimes, numbers.Count - 1)];
    }

    /// <summary>
    /// Pays a full chest and starts the next one, keeping the words above the threshold.
    /// Returns the coins paid, or 0 when the chest is not full.
    /// </summary>
    public int CollectExtra()
    {
        int full = CloudCollectNumber();
        if (data.ExtraCount < full)
        {
            return 0;
        }
        data.ExtraCount -= full;
        data.CollectTimes++;
        return full;
    }

    /// <summary>
    /// Counts a bonus word into the chest; false, counting nothing, for a word found before.
    /// </summary>
    public bool AddExtraWord(string word)
    {
        if (data.FoundWords.Contains(word))
        {
            return false;
        }
        data.FoundWords.Add(word);
        data.ExtraCount++;
        return true;
    }

    public string GetSaveData()
    {
        return JsonConvert.SerializeObject(data);
    }

    /// <summary>
    /// Restores found words and the chest; empty text starts with none.
    /// </summary>
    public void SetSaveData(string json)
    {
        data = string.IsNullOrEmpty(json) ? new ExtraSaveData() : JsonConvert.DeserializeObject<ExtraSaveData>(json);
    }
}
