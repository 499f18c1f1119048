/*
 * Checks the basic play loop on the first levels: entering a level, swapping letters, solving it,
 * the completion screen and its one-time reward, and leaving and returning without losing the
 * board. Game.Board maps each card key to its letter and whether it is open (movable), with the
 * row given by key / 200. The tests pick cards from this map and then drive clicks and drags
 * through the driver. SwapSpellingNothing looks ahead over a copy of the board so that a test swap
 * never spells a word and locks a row by accident.
 */
using System.Linq;
using BrivaRix.Host;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private static Driver EnterLevel1()
    {
        Driver game = Game.Start();
        game.Run("click LevelBtn", "wait 1");
        return game;
    }

    /// <summary>Two open cards of rows 0 and 1 whose swap spells no word of level 1 there.</summary>
    private static (int, int) SwapSpellingNothing(System.Collections.Generic.Dictionary<int, (string Letter, bool Open)> board)
    {
        // Tries every open card of row 0 (keys below 200) against every row-1 card holding a
        // different letter. It swaps the pair on a copy of the letters and rebuilds rows 0 and 1
        // in key order. It returns the first pair for which neither row is a main word or an extra
        // word of level 1, and throws when every pair spells one.
        var level = JumbleConfigMgr.Instance.GetLevel(1);
        foreach (int a in board.Keys.Where(k => k < 200 && board[k].Open))
        {
            foreach (int b in board.Keys.Where(k => k / 200 == 1 && board[k].Letter != board[a].Letter))
            {
                var letters = board.ToDictionary(c => c.Key, c => c.Value.Letter);
                (letters[a], letters[b]) = (letters[b], letters[a]);
                var rows = new[] { 0, 1 }.Select(r => string.Concat(letters.Where(c => c.Key / 200 == r).OrderBy(c => c.Key).Select(c => c.Value)));
                if (!rows.Any(r => level.Words.Contains(r) || level.ExtraWords.Contains(r)))
                {
                    return (a, b);
                }
            }
        }
        throw new System.InvalidOperationException("every swap spells a word");
    }

    /// <summary>
    /// The whole board's letters in key order, used to compare layouts before and after moves.
    /// </summary>
    private static string Letters() => string.Concat(Game.Board().OrderBy(c => c.Key).Select(c => c.Value.Letter));

    [Fact]
    public void EnterShowsTheBoardWithGivensLockedThemeButtonsAndCoins()
    {
        Driver game = EnterLevel1();
        string screen = game.Screen();

        Assert.Contains("== PlayUI", screen);
        Assert.Contains("CurrentLevelTxt: \"Level 1\"", screen);
        Assert.Contains("ThemeLabel: \"_______\"", screen);
        // New games start with 300 coins.
        Assert.Contains("GoleCountTxt: \"300\"", screen);
        // The hint opens on level 1 and shows the two owned; super hint and clue open later.
        Assert.Contains("[HintBtn] \"2\"", screen);
        Assert.DoesNotContain("SuperHintBtn", screen);
        Assert.DoesNotContain("ClueBtn", screen);
        var board = Game.Board();
        // Level 1's words CAT, DOG and BEAR give 3 + 3 + 4 = 10 cards. Keys 400 and 403 are in row
        // 2 (400 / 200 = 2) and hold BEAR's given B and R, which are locked, leaving 8 open cards.
        Assert.Equal(10, board.Count);
        Assert.Equal(("B", false), board[400]);
        Assert.Equal(("R", false), board[403]);
        Assert.Equal(8, board.Count(c => c.Value.Open));
    }

    [Fact]
    public void SwapsByTapOrDragMoveLettersAndASpelledWordLocksItsRow()
    {
        Driver game = EnterLevel1();
        var board = Game.Board();
        var (a, b) = SwapSpellingNothing(board);
        string before = Letters();
        // Tapping one card and then the other swaps their letters. Dragging the same pair swaps
        // them back, so the letters match the earlier snapshot.
        game.Run("click " + a, "click " + b);
        Assert.Equal(board[a].Letter, Game.Board()[b].Letter);
        Assert.Equal(board[b].Letter, Game.Board()[a].Letter);
        game.Run("drag " + a + " " + b);
        Assert.Equal(before, Letters());

        // A card refreshed again while it still moves back keeps its state and takes taps.
        Game.Cards().First(c => c.tempWordData.Id == a).Refresh();
        Game.Cards().First(c => c.tempWordData.Id == a).Refresh();
        game.Run("wait 1", "click " + a, "click " + b);
        Assert.Equal(board[a].Letter, Game.Board()[b].Letter);

        game.Solve(JumbleConfigMgr.Instance.GetLevel(1).Words);
        // Once every word is spelled, every row is locked, so no card stays open.
        Assert.All(Game.Board(), c => Assert.False(c.Value.Open));
    }

    [Fact]
    public void CompletedLevelShowsWordsClueProgressAndRewardOnceThenNextPlaysLevel2()
    {
        Driver game = EnterLevel1();
        game.Complete(1);
        string screen = game.Screen();

        Assert.Contains("== LevelCompleteUI", screen);
        Assert.Contains("Text: \"Level 1 Complete\"", screen);
        Assert.Contains("word: \"ANIMALS\"", screen);
        foreach (string word in new[] { "CAT", "DOG", "BEAR" })
        {
            Assert.Contains("word: \"" + word + "\"", screen);
        }
        Assert.Contains("BarText: \"1/3\"", screen);
        Assert.Contains("RewarCoinObjNum: \"+10\"", screen);
        // The first completion of level 1 pays 10 coins: 300 + 10 = 310.
        Assert.Contains("GoldText: \"310\"", screen);

        game.Run("click NextBtn", "wait 2");
        screen = game.Screen();
        Assert.DoesNotContain("LevelCompleteUI", screen);
        Assert.Contains("CurrentLevelTxt: \"Level 2\"", screen);
        Assert.Contains("GoleCountTxt: \"310\"", screen);
        // Level 2 has 15 cards.
        Assert.Equal(15, Game.Board().Count);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void PassedLevelReplayedFromTheMapPaysNoRewardAgain()
    {
        // Levels 1-4 passed: level 2 replayed, then level 3 by Next.
        Driver game = Game.Start(prefs: "{\"MaxLevelId\": 5, \"MaxRewardLevelId\": 5, \"Rated\": 1}");
        game.Run("click LevelBtn", "wait 1", "click TopTipsUI/MapBtn", "wait 1", "click PackItem2", "wait 1");
        Assert.Contains("CurrentLevelTxt: \"Level 2\"", game.Screen());
        foreach (int level in new[] { 2, 3 })
        {
            game.Complete(level);
            string screen = game.Screen();
            Assert.Contains("Text: \"Level " + level + " Complete\"", screen);
            Assert.DoesNotContain("RewarCoinObjNum", screen);
            Assert.DoesNotContain("BarText", screen);
            game.Run("click NextBtn", "wait 2");
            screen = game.Screen();
            Assert.Contains("GoleCountTxt: \"300\"", screen);
            Assert.Contains("CurrentLevelTxt: \"Level " + (level + 1) + "\"", screen);
        }

        // The last level pays once; replayed from the map once cleared, it pays nothing.
        game = Game.Start(prefs: "{\"MaxLevelId\": 6, \"MaxRewardLevelId\": 6}");
        game.Run("click LevelBtn", "wait 1");
        game.Complete(6);
        // Level 6 is the last. Its first completion pays 120, giving 300 + 120 = 420.
        Assert.Contains("RewarCoinObjNum: \"+120\"", game.Screen());
        // Next after the last level opens the coming-soon window. Its Ok button leads to the map,
        // and slot 6 replays the level.
        game.Run("click NextBtn", "wait 1", "click BtnOk", "wait 3", "click PackItem6", "wait 1");
        game.Complete(6);
        string last = game.Screen();
        Assert.Contains("Text: \"Level 6 Complete\"", last);
        Assert.DoesNotContain("RewarCoinObjNum", last);
        Assert.Contains("GoleCountTxt: \"420\"", last);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void LeavingByTheMapOrHomeAndComingBackKeepsTheBoard()
    {
        Driver game = EnterLevel1();
        var board = Game.Board();
        var (a, b) = SwapSpellingNothing(board);
        game.Run("click " + a, "click " + b);
        string letters = Letters();

        game.Run("click TopTipsUI/MapBtn", "wait 1");
        Assert.Contains("== PackUI", game.Screen());
        Assert.DoesNotContain("== PlayUI", game.Screen());
        game.Run("click PackItem1", "wait 1");
        Assert.Equal(letters, Letters());

        // The map bar is a copy, so its home button is addressed as TopTipsUI(Clone).
        game.Run("click TopTipsUI/MapBtn", "wait 1", "click TopTipsUI(Clone)/HomeBtn", "wait 1");
        Assert.Contains("== StartUI", game.Screen());
        game.Run("click LevelBtn", "wait 1");
        Assert.Equal(letters, Letters());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void LevelButtonEntersTheCurrentLevel()
    {
        Driver game = EnterLevel1();
        game.Complete(1);
        // Completing level 1 and returning home by way of the map should leave the start screen
        // showing level 2 as the current level.
        game.Run("click NextBtn", "wait 1", "click TopTipsUI/MapBtn", "wait 1", "click TopTipsUI(Clone)/HomeBtn", "wait 1");
        Assert.Contains("LevelText: \"Level 2\"", game.Screen());

        game.Run("click LevelBtn", "wait 1");
        Assert.Contains("CurrentLevelTxt: \"Level 2\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }
}
