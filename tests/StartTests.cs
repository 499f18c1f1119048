/*
 * Starts the game and checks that the start screen text contains the level button, the +200
 * reward, the 300 coin count and the top bar buttons, with no frame errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartScreenShowsLevelCoinsFacebookRewardAndTopBar()
    {
        string screen = Game.Start().Screen();

        Assert.Contains("== StartUI", screen);
        Assert.Contains("LevelText: \"Play\"", screen);
        Assert.Contains("[LevelBtn]", screen);
        Assert.Contains("RewardCoinText: \"+200\"", screen);
        Assert.Contains("GoleCountTxt: \"300\"", screen);
        Assert.Contains("[TopTipsUI(Clone)/SettingsBtn]", screen);
        Assert.Contains("[TopTipsUI(Clone)/ShopBtn]", screen);
        Assert.Empty(FrameRunner.Errors);
    }
}
