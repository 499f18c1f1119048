/*
 * Drives JumblePlay directly on small hand-made levels, with no host. Deal turns words, an
 * optional flat letter map and flat lock indices into init data. The tests then swap, hint,
 * shuffle, save and restore, and check rows, card states and answers. Card ids are row * 200 +
 * column, so 201 is the second card of row 1. The shared Tool_Compute random is reseeded only
 * where a test needs one exact outcome; the other checks must hold for any deal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Newtonsoft.Json;
using Xunit;

public class JumblePlayTests
{
    // Rows are given bottom first; map letters are flat, row by row.
    private static JumblePlay Deal(string[] words, string map = null, int[] locks = null, string lockRandomType = "0")
    {
        var data = new JumblePlay.JumbleInitData();
        foreach (string w in words)
        {
            // Each word is both an answer and, through WordLength, the length of its row.
            data.WordInfo.Add(new WordShowInfo { WordInfo = w });
            data.LevelInfoBaseData.WordLength.Add(w.Length);
        }
        // Lock indices count cards across rows in word order: with CAT and DOG, index 4 is 3 + 1,
        // the O at id 201.
        data.LevelInfoBaseData.LockWordIndex.AddRange(locks ?? new int[0]);
        data.LevelInfoBaseData.LockRandomType = lockRandomType;
        if (map != null)
        {
            data.InitMapInfo.AddRange(map.Select(c => c.ToString()));
        }
        var play = new JumblePlay();
        play.Init(data);
        return play;
    }

    /// <summary>
    /// Reads a row's letters in GetWordMap order, which these tests compare as left to right.
    /// </summary>
    private static string Row(JumblePlay play, int row) => string.Concat(play.GetWordMap()[row].Select(x => x.CellText));

    private static WordData Cell(JumblePlay play, int id) => play.GetWordMapNormal().Find(x => x.Id == id);

    [Fact]
    public void DealKeepsGivensLockedAndSolvesNoRow()
    {
        // Twenty deals, since a deal is random and one could pass by chance.
        for (int n = 0; n < 20; n++)
        {
            JumblePlay play = Deal(new[] { "CAT", "DOG" }, locks: new[] { 0, 4 });
            Assert.Equal("C", Cell(play, 0).CellText);
            Assert.Equal("O", Cell(play, 201).CellText);
            Assert.False(Cell(play, 201).TouchEnable);
            Assert.Equal(CardState.LockState, Cell(play, 0).NowCardState);
            Assert.NotEqual("CAT", Row(play, 0));
            Assert.NotEqual("DOG", Row(play, 1));
            Assert.All(play.AllAnswer, w => Assert.False(w.Used));
            // Sorting the letters of both rows shows the deal only moved the six letters around.
            Assert.Equal("ACDGOT", string.Concat((Row(play, 0) + Row(play, 1)).OrderBy(c => c)));
        }
    }

    [Fact]
    public void DealEndsWhenEveryDealSpellsAWord()
    {
        // Row 0 is all givens; in the second level a single card is open.
        JumblePlay play = null;
        // Wait gives false after five seconds, so a deal that keeps redealing fails the test
        // instead of hanging the run.
        Assert.True(Task.Run(() => play = Deal(new[] { "CAT", "DOG" }, locks: new[] { 0, 1, 2 })).Wait(5000));
        Assert.Equal("CAT", Row(play, 0));
        Assert.True(Task.Run(() => play = Deal(new[] { "CAT" }, locks: new[] { 0, 1 })).Wait(5000));
        Assert.Equal("CAT", Row(play, 0));
    }

    [Fact]
    public void SwapSolvesARowWithAnyUnusedWordAndOtherSwapsOnlyMoveLetters()
    {
        // SAEETA makes row 0 SAE and row 1 ETA.
        JumblePlay play = Deal(new[] { "TEA", "SEA" }, "SAEETA");

        // Swapping S and E gives EAE and STA, which spell no word, so UseKey returns false but the
        // letters still move.
        Assert.False(play.UseKey(new List<int> { 0, 200 }));
        Assert.Equal("EAE", Row(play, 0));
        Assert.Equal("STA", Row(play, 1));
        // The same swap again puts SAE and ETA back.
        Assert.False(play.UseKey(new List<int> { 0, 200 }));

        // Row 0 spells the word listed for row 1.
        Assert.True(play.UseKey(new List<int> { 1, 2 }));
        Assert.Equal("SEA", Row(play, 0));
        // AllAnswer keeps word order, so SEA's entry is index 1 even though row 0 solved it.
        Assert.True(play.AllAnswer[1].Used);
        Assert.All(play.GetWordMap()[0], c =>
        {
            Assert.Equal(CardState.FinishState, c.NowCardState);
            Assert.False(c.TouchEnable);
            Assert.Equal("SEA", c.Answer);
        });
        // Row 1 still reads ETA, so the level is not finished.
        Assert.False(play.GameFinish());

        Assert.True(play.UseKey(new List<int> { 200, 201 }));
        Assert.Equal("TEA", Row(play, 1));
        Assert.True(play.GameFinish());
    }

    [Fact]
    public void SwapIsRefusedForUnknownIdsOrMoreThanTwoCards()
    {
        JumblePlay play = Deal(new[] { "CAT", "DOG" }, "ACTDGO");
        // 999 matches no card and three ids are not a pair; neither call moves a letter.
        Assert.False(play.UseKey(new List<int> { 0, 999 }));
        Assert.False(play.UseKey(new List<int> { 0, 1, 2 }));
        Assert.Equal("ACT", Row(play, 0));
    }

    [Fact]
    public void HintMarksAPairThatOnlySwapsWithItsPartner()
    {
        JumblePlay play = Deal(new[] { "CAT", "DOG" }, "ACTDGO");

        // Both rows are wrong, and the hint takes row 1's G and O, whose swap spells DOG.
        List<int> ids = play.Hint();
        Assert.Equal(new List<int> { 201, 202 }, ids);
        Assert.Equal(CardState.SameHint, Cell(play, 201).NowCardState);
        Assert.Equal(CardState.Hint, Cell(play, 202).NowCardState);

        // 202 is half of the hinted pair, so it may not swap with a card outside it.
        Assert.False(play.UseKey(new List<int> { 202, 0 }));
        Assert.Equal("DGO", Row(play, 1));
        Assert.Equal("ACT", Row(play, 0));

        Assert.True(play.UseKey(new List<int> { 201, 202 }));
        Assert.Equal("DOG", Row(play, 1));
        Assert.True(play.AllAnswer[1].Used);
    }

    [Fact]
    public void ShuffleLeavesAPendingHintPairItsLetters()
    {
        // Seed 1 fixes what Shuffle does, so the result below is the same on every run.
        typeof(Tool_Compute).GetField("tempRandom", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
        JumblePlay play = Deal(new[] { "CAT", "DOG" }, "ACTDGO");
        Assert.Equal(new List<int> { 201, 202 }, play.Hint());

        play.Shuffle();
        // The hinted pair is swapped after the shuffle has moved the letters around it.
        play.UseKey(new List<int> { 201, 202 });

        // The card the hint locks in slot 1 of DOG is its O.
        Assert.Equal("O", Cell(play, 201).CellText);
        Assert.False(Cell(play, 201).TouchEnable);
    }

    [Fact]
    public void SuperHintMarksTheTopUnsolvedRowInWordOrder()
    {
        JumblePlay play = Deal(new[] { "CAT", "DOG" }, "ACTDGO");

        play.SuperHint();

        Assert.True(play.OwnSuperHint());
        // Rows are bottom first, so row 1, DGO, is the top unsolved row.
        Assert.All(play.GetWordMap()[1], c => Assert.Equal(CardState.SuperHint, c.NowCardState));
        Assert.All(play.GetWordMap()[0], c => Assert.Equal(CardState.Normal, c.NowCardState));
        // Each card's colour index is the slot its letter belongs to in DOG.
        Assert.Equal(0, Cell(play, 200).SuperHintSortIndex);
        Assert.Equal(2, Cell(play, 201).SuperHintSortIndex);
        Assert.Equal(1, Cell(play, 202).SuperHintSortIndex);
    }

    [Fact]
    public void SaveTakenMidLevelRestoresBoardAndFoundWords()
    {
        JumblePlay play = Deal(new[] { "CAT", "DOG" }, "ACTDGO");
        // Swapping A and C spells CAT in row 0.
        Assert.True(play.UseKey(new List<int> { 0, 1 }));
        // A hint is pending when the save is taken.
        play.Hint();

        // The save goes through a Json.NET round trip, so only what serializes comes back.
        string json = JsonConvert.SerializeObject(play.GetSaveData());
        var restored = new JumblePlay();
        restored.SetSaveData(JsonConvert.DeserializeObject<JumblePlay.JumblePlaySaveData>(json));

        Assert.Equal("CAT", Row(restored, 0));
        Assert.Equal("DGO", Row(restored, 1));
        Assert.True(restored.AllAnswer[0].Used);
        Assert.False(restored.AllAnswer[1].Used);
        Assert.Equal(CardState.FinishState, Cell(restored, 0).NowCardState);
        // The pending hint pair is not saved.
        Assert.Equal(CardState.Normal, Cell(restored, 201).NowCardState);
        // The swap the dropped hint pointed at still solves DOG and ends the level.
        Assert.True(restored.UseKey(new List<int> { 201, 202 }));
        Assert.True(restored.GameFinish());
    }

    [Fact]
    public void ZeroAndOneFlagsReadAsFalseAndTrue()
    {
        Assert.True(Tool_String.GetBool0And1("1"));
        Assert.False(Tool_String.GetBool0And1("0"));
    }

    [Fact]
    public void AnglesWrapIntoTheirRange()
    {
        // -400 gains 720 to reach 320 and -0.5 gains 360 to reach 359.5; for MakeAnglesTo180, 190
        // loses 360 to reach -170, while 10 is left as it is.
        Assert.Equal(320f, Tool_Compute.MakeAnglesTo360(-400));
        Assert.Equal(359.5f, Tool_Compute.MakeAnglesTo360(-0.5f));
        Assert.Equal(10f, Tool_Compute.MakeAnglesTo180(10));
        Assert.Equal(-170f, Tool_Compute.MakeAnglesTo180(190));
    }
}
