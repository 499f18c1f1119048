/*
 * Drives whole levels through the game's driver to check the helper buttons and saved play: hint,
 * super hint, clue, the bonus-word chest, and resuming a level after quitting. Each test builds a
 * fresh game with PlayUpTo, which can seed the saved preferences as a JSON string, then reads the
 * card models and the text dump of the screen. Card ids double as click targets, so a hinted pair
 * can be clicked straight from the Hinted list.
 */
using System.Linq;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using BrivaRix.Host;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class PlayHelperTests
{
    /// <summary>
    /// Starts a game and enters level 1. For a later level it completes each earlier one and
    /// presses Next. For example, level 3 means completing 1 and 2. The optional prefs string is
    /// handed to Game.Start as the starting save.
    /// </summary>
    private static Driver PlayUpTo(int level, string prefs = null)
    {
        Driver game = Game.Start(prefs: prefs);
        game.Run("click LevelBtn", "wait 1");
        for (int done = 1; done < level; done++)
        {
            game.Complete(done);
            game.Run("click NextBtn", "wait 1");
        }
        return game;
    }

    /// <summary>
    /// Ids of the cards whose state is ORIGINCORRECT, which is how a hint marks the two cards it
    /// points out. After the pair is swapped into place they are expected to leave this state, so
    /// the list empties again.
    /// </summary>
    private static int[] Hinted() =>
        Game.Cards().Where(c => c.tempWordData.NowCardState == CardState.ORIGINCORRECT).Select(c => c.tempWordData.Id).ToArray();

    [Fact]
    public void HintMarksAPairUsingAnItemThenCoinsThenOpensTheShop()
    {
        // The save holds 60 coins and one hint item. ItemDB is itself a JSON string inside the
        // outer JSON, hence the doubled escaping.
        Driver game = PlayUpTo(1, "{\"ItemDB\": \"{\\\"Coins\\\": 60, \\\"Hint\\\": 1}\"}");
        Assert.Contains("[HintBtn] \"1\"", game.Screen());

        game.Run("click HintBtn");
        int[] pair = Hinted();
        Assert.Equal(2, pair.Length);
        // The item is used up, so the button now shows the coin price, 50.
        Assert.Contains("[HintBtn] \"50\"", game.Screen());
        game.Run("click " + pair[0], "click " + pair[1], "wait 1.2", "click HintBtn");
        Assert.Equal(2, Hinted().Length);
        // The second hint is paid in coins: 60 - 50 = 10.
        Assert.Contains("GoleCountTxt: \"10\"", game.Screen());

        game.Run("click " + Hinted()[0], "click " + Hinted()[1], "wait 1.2", "click HintBtn");
        // With 10 coins against a price of 50, no pair is marked, the balance stays at 10, and the
        // shop opens instead.
        Assert.Empty(Hinted());
        Assert.Contains("GoleCountTxt: \"10\"", game.Screen());
        Assert.Contains("== ShopUI", game.Screen());
    }

    [Fact]
    public void SuperHintColoursTheTopRowsLettersInOrderAndIsCharged()
    {
        Driver game = PlayUpTo(2);
        Assert.Contains("[SuperHintBtn] \"1\"", game.Screen());

        game.Run("click SuperHintBtn", "wait 3");
        var coloured = Game.Cards().Where(c => c.tempWordData.NowCardState == CardState.SUPERHINT).ToList();
        // The top row's word is GOLD: its letters are coloured 1 to 4 in word order.
        Assert.Equal("GOLD", string.Concat(coloured.OrderBy(c => c.background.sprite.name).Select(c => c.infoLabel.text)));
        Assert.Equal(new[] { 1, 2, 3, 4 }.Select(n => "GameUI_Card_Bg_Color_" + n), coloured.Select(c => c.background.sprite.name).OrderBy(n => n));
        // After the free use the button shows the super hint's coin price, 100.
        Assert.Contains("[SuperHintBtn] \"100\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void ClueRevealsTheThemeChargedOnceAndFreeOnAReplay()
    {
        Driver game = PlayUpTo(3);
        // The theme is hidden as one underscore per letter, here four for FOOD.
        Assert.Contains("ThemeLabel: \"____\"", game.Screen());

        game.Run("click ClueBtn", "wait 2");
        Assert.Contains("ThemeLabel: \"FOOD\"", game.Screen());
        Assert.Contains("[ClueBtn] \"80\"", game.Screen());
        game.Run("click ClueBtn", "wait 2");
        // A second tap on the clue leaves the balance at 320, which equals 300 plus the two
        // 10-coin rewards of levels 1 and 2, so neither tap took coins.
        Assert.Contains("GoleCountTxt: \"320\"", game.Screen());

        game.Run("click TopTipsUI/MapBtn", "wait 1", "click PackItem1", "wait 1");
        // Level 1 replayed from the map shows its theme, ANIMALS, at once, and the balance is
        // still 320.
        Assert.Contains("ThemeLabel: \"ANIMALS\"", game.Screen());
        Assert.Contains("GoleCountTxt: \"320\"", game.Screen());
    }

    [Fact]
    public void BonusWordsFillTheChestAndAFullChestPaysItsCoins()
    {
        Driver game = PlayUpTo(1);
        Assert.True(game.Spell(0, "ACT"));
        // The first bonus word flies to the chest and opens its window.
        string screen = game.Screen();
        Assert.Contains("[ExtraBtn]", screen);
        Assert.Contains("== ExtraUI", screen);
        Assert.Contains("ProgressLabel: \"1/3\"", screen);
        // The chest holds three words. Each bonus word is shown as worth 3 coins.
        Assert.Contains("AddGoldNumberLabel: \"+3\"", screen);

        // A player who found two bonus words before.
        string save = JsonConvert.SerializeObject(new { ExtraInfo = JsonConvert.SerializeObject(new { FoundWords = new[] { "GOD", "BOAR" }, ExtraCount = 2 }) });
        // PlayData and ExtraInfo are each serialized into a string before going into the outer
        // object, matching the nested string layout the save uses.
        game = PlayUpTo(1, JsonConvert.SerializeObject(new { PlayData = save }));
        Assert.True(game.Spell(0, "ACT"));
        game.Run("click ExtraBtn", "wait 0.5");
        Assert.Contains("ProgressLabel: \"3/3\"", game.Screen());
        game.Run("click CollectButton", "wait 3");
        screen = game.Screen();
        Assert.DoesNotContain("== ExtraUI", screen);
        // Collecting the full chest pays 3 coins: 300 + 3 = 303.
        Assert.Contains("GoleCountTxt: \"303\"", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void QuitMidLevelAndStartAgainResumesBoardWordsClueAndBonusWords()
    {
        Driver game = PlayUpTo(3);
        game.Run("click ClueBtn", "wait 2");
        Assert.True(game.Spell(0, "RIM"));
        Assert.True(game.Spell(1, "RICE"));
        var board = Game.Board();
        game.Run("quit");

        game = Game.Start(keepSave: true);
        game.Run("click LevelBtn", "wait 1");
        Assert.Equal(board, Game.Board());
        // Keys divided by 200 give the row, so this checks that row 1, solved as RICE, comes back
        // locked.
        Assert.All(Game.Board().Where(c => c.Key / 200 == 1), c => Assert.False(c.Value.Open));
        string screen = game.Screen();
        Assert.Contains("ThemeLabel: \"FOOD\"", screen);
        Assert.Contains("[ExtraBtn]", screen);
        game.Run("click ExtraBtn", "wait 0.5");
        Assert.Contains("ProgressLabel: \"1/3\"", game.Screen());
    }
}
