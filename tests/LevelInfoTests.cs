/*
 * Checks LevelInfo and ExtraMgr against the real level config. A level is dealt, words are spelled
 * into rows by swaps through UseKey, and GetExtraState, refresh maps, hints and save strings are
 * read back. Spell and DealAndSpell redeal until a random deal lets a word be spelled without
 * another word being solved on the way. The chest tests build their own ExtraMgr, so their counts
 * start at zero. Card ids are row * 200 + column, and Pos.x and Pos.y are the row and the column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Newtonsoft.Json;
using Xunit;

// LevelInfo and ExtraMgr on the real Config/Levels.json. ExtraMgr.Instance is shared, so these
// tests stay in one class (run one after another) and each starts with an empty chest.
public class LevelInfoTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every one.
    /// </summary>
    public LevelInfoTests()
    {
        ExtraMgr.Instance.SetSaveData(null);
    }

    private static LevelInfo Deal(int levelId)
    {
        LevelInfo level = new LevelInfo();
        level.Init(levelId);
        return level;
    }

    // What PlayController hands the view: copies of the live cards.
    private static List<WordCellPlayData> Copy(LevelInfo level)
    {
        return level.GetRefreshMap().Select(x => x.Copy()).ToList();
    }

    private static string RowText(List<WordData> live, int row)
    {
        // Reads the row from Pos on the live cards, so it sees each swap UseKey has made.
        return string.Concat(live.Where(x => x.Pos.x == row).OrderBy(x => x.Pos.y).Select(x => x.CellText));
    }

    // Swaps open cards into the row until it spells the word and returns the keys of the last
    // swap; null when this deal does not allow a clean run (the row spells it already, a swap
    // solves a word other than the one wanted, or a card is fixed). It reads the live cards it
    // is given, so it hands no map out the way the view would.
    private static List<int> Spell(LevelInfo level, List<WordData> live, int row, string word, bool solves)
    {
        // Keys of the latest swap; stays null when every column already holds its letter.
        List<int> last = null;
        for (int col = 0; col < word.Length; col++)
        {
            string letter = word[col].ToString();
            // The slot for a column has id row * 200 + col; Single throws if the row is shorter
            // than the word.
            WordData slot = live.Single(x => x.Id == row * 200 + col);
            if (slot.CellText == letter)
            {
                continue;
            }
            // Takes the lowest-id open card with the letter, skipping columns of this row already
            // filled so a placed letter is not pulled back out; it may still come from later in
            // the same row.
            WordData from = live
                .Where(x => x.TouchEnable && x.CellText == letter && !(x.Pos.x == row && x.Pos.y < col))
                .OrderBy(x => x.Id).FirstOrDefault();
            // A fixed slot with the wrong letter, or no free card with the letter, ends the
            // attempt.
            if (!slot.TouchEnable || from == null)
            {
                return null;
            }
            last = new List<int> { slot.Id, from.Id };
            // UseKey is true when a swap solves a word. That ends the attempt unless solves is set
            // and this row now spells the word, so a bonus spell (solves false) never solves a
            // level word on the way.
            if (level.UseKey(last) && !(solves && RowText(live, row) == word))
            {
                return null;
            }
        }
        return last;
    }

    // Deals until the word can be spelled in the row by a swap whose other row spells no bonus word.
    private static LevelInfo DealAndSpell(int levelId, int row, string word, bool solves, out List<int> keys)
    {
        // The level's bonus words, used to check the rows the last swap touched.
        List<string> extras = JumbleConfigMgr.Instance.GetLevel(levelId).ExtraWords;
        // Each attempt is a fresh random deal; 500 tries bound the search.
        for (int attempt = 0; attempt < 500; attempt++)
        {
            LevelInfo level = Deal(levelId);
            List<WordData> live = level.GetRefreshMap();
            keys = Spell(level, live, row, word, solves);
            // Keys are the slot, then the source; a source in another row must not leave that row
            // spelling a bonus word, so the only bonus word made is in the wanted row.
            if (keys != null && keys.All(id => id / 200 == row || !extras.Contains(RowText(live, id / 200))))
            {
                return level;
            }
        }
        throw new InvalidOperationException("no deal let " + word + " be spelled");
    }

    [Fact]
    public void BonusWordCountsOnceAndAgainOnlyColoursItsRow()
    {
        List<int> keys;
        // Level 1, row 1 spelled GOD, a bonus word, with no level word solved on the way.
        LevelInfo first = DealAndSpell(1, 1, "GOD", false, out keys);
        // The map passed in is a copy, as the view gets it; the states come back on found.Map.
        ExtraInfoData found = first.GetExtraState(keys, Copy(first));
        Assert.Equal(ExtraState.Extra, found.State);
        Assert.Equal(new[] { "GOD" }, found.ExtraWordList);
        Assert.All(found.Map.Where(x => x.Pos.x == 1), x => Assert.Equal(ExtraState.Extra, x.TempExtraState));
        Assert.All(found.Map.Where(x => x.Pos.x != 1), x => Assert.Equal(ExtraState.None, x.TempExtraState));
        // The chest now holds one word.
        Assert.Equal(1, ExtraMgr.Instance.GetExtraCount());

        // The same word in a new play of the level.
        LevelInfo again = DealAndSpell(1, 1, "GOD", false, out keys);
        ExtraInfoData known = again.GetExtraState(keys, Copy(again));
        // A word found before is Used: it adds nothing to the chest, and its row only plays the
        // effect.
        Assert.Equal(ExtraState.Used, known.State);
        Assert.Empty(known.ExtraWordList);
        Assert.All(known.Map.Where(x => x.Pos.x == 1), x => Assert.Equal(ExtraState.EffectOnly, x.TempExtraState));
        // Neither count grows the second time.
        Assert.Equal(1, ExtraMgr.Instance.GetExtraCount());
        Assert.Equal(1, ExtraMgr.Instance.GetUsedExtraCount());
    }

    [Fact]
    public void SwapThatSpellsNothingIsError()
    {
        LevelInfo level = Deal(1);
        NewLevel config = JumbleConfigMgr.Instance.GetLevel(1);
        // Only open cards can be swapped.
        List<WordData> open = level.GetRefreshMap().Where(x => x.TouchEnable).ToList();
        // A swap of two different letters after which neither row spells a word of the level.
        List<int> keys = (from a in open from b in open
                          where a.Id < b.Id && a.CellText != b.CellText
                          let rows = SwappedRows(level, a, b)
                          where rows.All(r => !config.Words.Contains(r) && !config.ExtraWords.Contains(r))
                          select new List<int> { a.Id, b.Id }).First();

        // No word is made, so UseKey reports no solve.
        Assert.False(level.UseKey(keys));
        ExtraInfoData result = level.GetExtraState(keys, Copy(level));
        // Error is the state for a swap that spells neither a level word nor a bonus word; no card
        // is marked and nothing counts as found.
        Assert.Equal(ExtraState.Error, result.State);
        Assert.Empty(result.ExtraWordList);
        Assert.All(result.Map, x => Assert.Equal(ExtraState.None, x.TempExtraState));
        Assert.Equal(0, ExtraMgr.Instance.GetUsedExtraCount());
    }

    private static List<string> SwappedRows(LevelInfo level, WordData a, WordData b)
    {
        // Texts by id, read fresh from the level, so the swap here only happens on this copy.
        Dictionary<int, string> text = level.GetRefreshMap().ToDictionary(x => x.Id, x => x.CellText);
        (text[a.Id], text[b.Id]) = (text[b.Id], text[a.Id]);
        // Distinct keeps one text when both cards share a row; each row is rebuilt from ids, with
        // the row being id / 200.
        return new[] { a.Pos.x, b.Pos.x }.Distinct()
            .Select(r => string.Concat(text.Where(t => t.Key / 200 == r).OrderBy(t => t.Key).Select(t => t.Value))).ToList();
    }

    [Fact]
    public void SolvedRowPopsOnlyInTheFirstMapShownAfterIt()
    {
        LevelInfo level = null;
        List<int> keys = null;
        // Redeals until one deal lets DOG and then CAT be solved in turn; keys stays null until
        // both succeed.
        for (int attempt = 0; attempt < 500 && keys == null; attempt++)
        {
            level = Deal(1);
            List<WordData> live = level.GetRefreshMap();
            // DOG must be solved in row 1 first.
            if (Spell(level, live, 1, "DOG", true) == null)
            {
                continue;
            }
            // The first copy after DOG shows its row popping, each card's index equal to its
            // column; this copy also uses up that pop.
            Assert.All(Copy(level).Where(x => x.Pos.x == 1), x => Assert.Equal(x.Pos.y, x.IndexOfSameStateCardArray));
            // CAT in row 0 is the next solve; if it cannot be done, the loop tries a new deal.
            keys = Spell(level, live, 0, "CAT", true);
        }
        Assert.NotNull(keys);

        // The next solve pops its row but not the row solved before, and a second look shows no
        // pop at all.
        List<WordCellPlayData> shown = Copy(level);
        Assert.All(shown.Where(x => x.Pos.x == 0), x => Assert.Equal(x.Pos.y, x.IndexOfSameStateCardArray));
        Assert.All(shown.Where(x => x.Pos.x == 1), x => Assert.Equal(-1, x.IndexOfSameStateCardArray));
        Assert.All(Copy(level), x => Assert.Equal(-1, x.IndexOfSameStateCardArray));
    }

    [Fact]
    public void SaveTakenMidLevelRestoresBoardFoundWordsAndClue()
    {
        List<int> keys;
        // Level 2, with RED solved in row 0.
        LevelInfo level = DealAndSpell(2, 0, "RED", true, out keys);
        // Clue succeeds here; GetThemeState and GetNowTheme after the restore show that its effect
        // was saved.
        Assert.True(level.Clue());
        // The save is a JSON string that also carries the level config it was dealt from.
        string json = level.GetSaveData();

        JumblePlay.JumblePlaySaveData data = JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(json);
        Assert.Equal("COLORS", data.ThemeInfo);
        // InitThemeInfo has six underscores, as many as COLORS has letters.
        Assert.Equal("______", data.InitThemeInfo);
        LevelInfo restored = new LevelInfo();
        // The saved config must match this level's current one before SetSaveData is used; the
        // last save test shows the refusal.
        Assert.True(restored.CheckNewLevelInfo(data.LevelConfigData, data.LevelId));
        Assert.True(restored.SetSaveData(json));

        Assert.Equal(2, restored.GetLevelId());
        // Compares the id, letter, state and open flag of every card.
        Assert.Equal(Cards(level), Cards(restored));
        Assert.True(restored.GetAllAnswer()[0].Used);
        // Every answer's Used flag matches, not only the one solved.
        Assert.Equal(level.GetAllAnswer().Select(x => x.Used), restored.GetAllAnswer().Select(x => x.Used));
        Assert.True(restored.GetThemeState());
        Assert.Equal("COLORS", restored.GetNowTheme());
        Assert.False(restored.GameFinish());
    }

    private static List<string> Cards(LevelInfo level)
    {
        // One string per card in id order, so two boards compare as plain lists.
        return level.GetRefreshMap().OrderBy(x => x.Id)
            .Select(x => x.Id + ":" + x.CellText + ":" + x.NowCardState + ":" + x.TouchEnable).ToList();
    }

    [Fact]
    public void HintThatFindsNoFreeLetterGivesNullAndLeavesNoMark()
    {
        // BEAR's row needs an E at its second card, and the only E is fixed in the DOG row.
        JumblePlay.JumblePlaySaveData data = JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(Deal(1).GetSaveData());
        // Each card takes the letter at its Pos in these strings, row then column.
        string[] rows = { "TAC", "DEG", "BAOR" };
        foreach (WordData card in data.TempRunDataList)
        {
            card.CellText = rows[card.Pos.x][card.Pos.y].ToString();
        }
        data.TempRunDataList.Single(x => x.Id == 201).CloseTouch(CardState.LockState);
        LevelInfo level = new LevelInfo();
        // The rewritten save loads like any other, giving a board no deal would make.
        Assert.True(level.SetSaveData(JsonConvert.SerializeObject(data)));
        List<string> before = Cards(level);

        // Both hints fail and mark no card, so the board strings before and after are equal.
        Assert.Null(level.Hint());
        Assert.Null(level.SuperHint());
        Assert.Equal(before, Cards(level));
    }

    [Fact]
    public void SaveWhoseLevelConfigChangedIsRefused()
    {
        // CheckNewLevelInfo compares a save's config with the config for the id given.
        string json = Deal(3).GetSaveData();
        JumblePlay.JumblePlaySaveData data = JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(json);
        LevelInfo level = new LevelInfo();
        Assert.True(level.CheckNewLevelInfo(data.LevelConfigData, 3));
        // Level 3's saved config does not pass as level 4's.
        Assert.False(level.CheckNewLevelInfo(data.LevelConfigData, 4));

        // A changed word makes the save stale.
        data.LevelConfigData.Words[0] = "PIT";
        Assert.False(level.CheckNewLevelInfo(data.LevelConfigData, 3));
        // A fresh copy, so only the lock list differs in the next check.
        data = JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(json);
        data.LevelConfigData.LockWordIndex = new List<int> { 2 };
        Assert.False(level.CheckNewLevelInfo(data.LevelConfigData, 3));
        // A save with a level id but no config or cards is refused.
        Assert.False(level.SetSaveData("{\"LevelId\":3}"));
    }

    [Fact]
    public void FullChestPaysItsCoinsAndTheNextChestNeedsTheNextThreshold()
    {
        // A new ExtraMgr, not the shared instance, so its counts start at zero.
        ExtraMgr chest = new ExtraMgr();
        // Thresholds come as a bar-separated list; the first chest needs 2 words.
        Assert.Equal(2, chest.GetExtraFullNumber("2|3"));
        chest.AddExtraWord("ACT");
        // With one word of 2, CollectExtra pays nothing and keeps the word.
        Assert.Equal(0, chest.CollectExtra());

        chest.AddExtraWord("GOD");
        chest.AddExtraWord("NET");
        // With 3 words in, CloudCollectNumber gives 2, what a collect would take now.
        Assert.Equal(2, chest.CloudCollectNumber());
        // Collecting takes 2 of the 3 words, leaving 1, and moves on to the second threshold, 3.
        Assert.Equal(2, chest.CollectExtra());
        Assert.Equal(1, chest.GetExtraCount());
        Assert.Equal(3, chest.GetExtraFullNumber("2|3"));

        chest.AddExtraWord("ICE");
        chest.AddExtraWord("FIG");
        // The 1 word left plus 2 new ones reach 3, and the chest pays 3.
        Assert.Equal(3, chest.CollectExtra());
        // The last threshold repeats.
        Assert.Equal(3, chest.GetExtraFullNumber("2|3"));
        // Collects never lower the count of words found: ACT, GOD, NET, ICE and FIG make 5.
        Assert.Equal(5, chest.GetUsedExtraCount());
    }

    [Fact]
    public void ExtraSaveRestoresFoundWordsAndChest()
    {
        ExtraMgr chest = new ExtraMgr();
        // The thresholds are read before the words go in, as in the test above.
        chest.GetExtraFullNumber("2|3");
        foreach (string word in new[] { "ACT", "GOD", "NET" })
        {
            chest.AddExtraWord(word);
        }
        // Leaves 1 word and moves the next threshold to 3; both must survive the save.
        chest.CollectExtra();

        ExtraMgr restored = new ExtraMgr();
        restored.SetSaveData(chest.GetSaveData());
        Assert.Equal(1, restored.GetExtraCount());
        Assert.Equal(3, restored.GetUsedExtraCount());
        Assert.Equal(3, restored.GetExtraFullNumber("2|3"));
        // GOD is remembered as found, so adding it again is refused.
        Assert.False(restored.AddExtraWord("GOD"));
    }
}
