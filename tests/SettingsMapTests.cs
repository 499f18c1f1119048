/*
 * Covers the settings panel, the password-protected back door, the top bar, the level map and the
 * rate window. Log captures what the game prints to standard output, such as audio, link and ad
 * messages, while a list of commands runs. BackDoor reaches game states directly by opening the
 * back door over the current screen, running one command and closing both windows. The map helpers
 * read the position, art and background of map slots from the scene objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BrivaRix.Host;
using HiStudioGames.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsMapTests
{
    /// <summary>What the game writes to standard output while the commands run.</summary>
    private static string Log(Driver game, params string[] commands)
    {
        // Keeps the current writer and puts it back in the finally block. If it were not restored,
        // later tests would keep writing into this test's buffer even after a failed command.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            game.Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>Runs one back-door command from the settings over the current screen, and closes both again.</summary>
    private static void BackDoor(Driver game, string command, string value)
    {
        // Thirty taps on the hidden button open the password field. The commands then log in, fill
        // the command and parameter fields, execute, and close the back door and the settings mask
        // so the screen underneath is shown again.
        game.Run("click SettingsBtn", "wait 1");
        for (int i = 0; i < 30; i++)
        {
            game.Run("click BackDoorBtn");
        }
        game.Run("type PasswordInfd brivarix", "click LoginBtn", "type CommandInfd " + command, "type ParamInfd " + value, "click ExecuteBtn",
            "click BackDoorUI(Clone)/CloseBtn", "click MaskBtn", "wait 1");
    }

    /// <summary>The buttons of the top bar on the screen, top to bottom.</summary>
    private static string[] BarButtons(Driver game) =>
        Regex.Matches(game.Screen(), @"\[TopTipsUI(?:\(Clone\))?/(\w+)\]").Select(m => m.Groups[1].Value).ToArray();

    /// <summary>The art of a map slot: the passed or the current stage.</summary>
    private static string Stage(int level) => Driver.Find("PackItem" + level + "/HasPassedBtn").GetComponent<Image>().sprite.name;

    /// <summary>How far a map slot lies from the middle of the map's view, in screen units.</summary>
    private static float FromViewCentre(string slot) => (Driver.Find(slot).transform.position.y - Driver.Find("Viewport").transform.position.y) * 100;

    /// <summary>The chapter art behind the map.</summary>
    private static string Background() => Driver.Find("BgPanle").GetComponentsInChildren<PackBg>().Single().PackBgResouseId;

    [Fact]
    public void SettingsTogglesStaySwitchedOnTheNextStartAndTheVersionShows()
    {
        Driver game = Game.Start();
        game.Run("click SettingsBtn", "wait 1");
        string screen = game.Screen();
        Assert.Contains("[MusicOpenBtn]", screen);
        Assert.Contains("[SoundOpenBtn]", screen);
        Assert.Contains("[NotificationOpenBtn]", screen);
        Assert.Contains("VersionText: \"1.0.0\"", screen);

        game.Run("click MusicOpenBtn", "click SoundOpenBtn", "click NotificationOpenBtn", "quit");
        game = Game.Start(keepSave: true);
        // With sound muted, opening settings prints no click sound.
        Assert.DoesNotContain("Audio: s_click", Log(game, "click SettingsBtn", "wait 1"));
        screen = game.Screen();
        Assert.Contains("[MusicMuteBtn]", screen);
        Assert.Contains("[SoundMuteBtn]", screen);
        Assert.Contains("[NotificationCloseBtn]", screen);
        // All three switches now show their off buttons, so no button ending in OpenBtn is left.
        Assert.DoesNotContain("OpenBtn", screen);

        // A bottom banner raises the panel's bottom edge and leaves its top.
        AdsService.ShowBanner(BannerPosition.Bottom);
        RectTransform panel = Driver.Find("BannerMovePanel").GetComponent<RectTransform>();
        // The bottom banner raises the panel's lower edge by 100 while its upper edge stays put.
        Assert.Equal(new Vector2(0, 100), panel.offsetMin);
        Assert.Equal(Vector2.zero, panel.offsetMax);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void SettingsLinksOpenTheirAddressesAndHomeLeavesTheLevel()
    {
        Driver game = Game.Start();
        game.Run("click LevelBtn", "wait 1", "click SettingsBtn", "wait 1");
        string log = Log(game, "click PrivacyPolicyBtn", "click ManageMyDataBtn");
        Assert.Contains("OpenURL: https://www.brivarix.example/privacy", log);
        // The manage-data button opens a second panel, whose close button is ClostBtn in the next
        // batch of commands.
        Assert.Contains("== OprStrpoUI", game.Screen());

        log = Log(game, "click YourAdChoicesBtn", "click NetWorkBtn", "click ClostBtn", "click EmailUSBtn", "click RateBtn", "click HelpBtn");
        Assert.Contains("OpenURL: http://www.youradchoices.com", log);
        Assert.Contains("OpenURL: http://www.networkadvertising.org", log);
        Assert.Contains("OpenURL: mailto:support@brivarix.example", log);
        Assert.Contains("Contact us", log);
        Assert.Contains("OpenURL: https://www.brivarix.example/store", log);
        string screen = game.Screen();
        Assert.DoesNotContain("OprStrpoUI", screen);
        // The settings panel appears after the level in the dump, so it sits on top of the level
        // rather than replacing it.
        Assert.True(screen.IndexOf("== SettingsUI") > screen.IndexOf("== PlayUI"));

        game.Run("click HomeBtn", "wait 1");
        screen = game.Screen();
        Assert.StartsWith("== StartUI", screen);
        Assert.DoesNotContain("SettingsUI", screen);
        Assert.DoesNotContain("PlayUI", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void BackDoorOpensAfterThirtyTapsWithThePasswordAndRunsItsCommands()
    {
        Driver game = Game.Start();
        game.Run("click SettingsBtn", "wait 1");
        for (int i = 0; i < 29; i++)
        {
            game.Run("click BackDoorBtn");
        }
        // After 29 taps the password field has not appeared yet. The 30th tap opens it.
        Assert.Null(Driver.Find("PasswordInfd"));
        game.Run("click BackDoorBtn", "type PasswordInfd letmein", "click LoginBtn");
        // A wrong password leaves the command field closed.
        Assert.Null(Driver.Find("CommandInfd"));

        game.Run("type PasswordInfd brivarix", "click LoginBtn");
        string log = Log(game, "type CommandInfd addcoin", "type ParamInfd 100", "click ExecuteBtn",
            "type CommandInfd gotolevel", "type ParamInfd 2", "click ExecuteBtn",
            "type CommandInfd showbannert", "click ExecuteBtn", "type CommandInfd showbannerb", "click ExecuteBtn",
            "type CommandInfd hidebanner", "click ExecuteBtn");
        Assert.Contains("Ads: banner shown at Top", log);
        Assert.Contains("Ads: banner shown at Bottom", log);
        Assert.Contains("Ads: banner hidden", log);
        // The parameter field keeps its last value, 2. Commands typed without a new parameter
        // therefore print with 2 as well, as in "hidebanner 2".
        foreach (string command in new[] { "addcoin 100", "gotolevel 2", "showbannert 2", "showbannerb 2", "hidebanner 2" })
        {
            Assert.Contains("Backdoor: " + command, log);
        }

        game.Run("click BackDoorUI(Clone)/CloseBtn", "click MaskBtn", "wait 1");
        Assert.Null(Driver.Find("CommandInfd"));
        string screen = game.Screen();
        // addcoin 100 takes 300 to 400. gotolevel 2 leaves level 3 as the current level.
        Assert.Contains("GoleCountTxt: \"400\"", screen);
        Assert.Contains("CurrentLevelTxt: \"Level 3\"", screen);
        game.Run("click LevelBtn", "wait 1");
        Assert.Contains("CurrentLevelTxt: \"Level 3\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void TopBarShowsLevelAndCoinsCountsAddedCoinsUpAndOffersEachScreensButtons()
    {
        Driver game = Game.Start();
        Assert.Equal(new[] { "SettingsBtn", "ShopBtn" }, BarButtons(game));
        game.Run("click LevelBtn", "wait 1");
        Assert.Equal(new[] { "SettingsBtn", "MapBtn", "ShopBtn" }, BarButtons(game));

        game.Solve(JumbleConfigMgr.Instance.GetLevel(1).Words);
        List<int> shown = new List<int>();
        // Samples the balance 240 times, 0.05 seconds apart (12 seconds in all), while the level
        // reward is counted up. The samples must start at 300, pass through some value strictly
        // between 300 and 310, and end at 310.
        for (int i = 0; i < 240; i++)
        {
            game.Run("wait 0.05");
            shown.Add(int.Parse(Regex.Match(game.Screen(), "GoleCountTxt: \"(\\d+)\"").Groups[1].Value));
        }
        Assert.Equal(300, shown.First());
        Assert.Contains(shown, coins => coins > 300 && coins < 310);
        Assert.Equal(310, shown.Last());

        game.Run("click NextBtn", "wait 1", "click MapBtn", "wait 1");
        // The map's bar swaps the map button for a home button.
        Assert.Equal(new[] { "SettingsBtn", "HomeBtn", "ShopBtn" }, BarButtons(game));
        Assert.Contains("CurrentLevelTxt: \"Level 2\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void MapMarksTheLevelsLocatesMyLevelWithItsChapterBackgroundAndPlaysAnUnlockedLevel()
    {
        Driver game = Game.Start();
        // gotolevel 2 makes level 3 the current level. Slots 1 to 3 can be tapped, and slots 4 to
        // 6 are listed as disabled.
        BackDoor(game, "gotolevel", "2");
        game.Run("click LevelBtn", "wait 1", "click TopTipsUI/MapBtn", "wait 3");
        string[] lines = game.Screen().Split('\n').Select(l => l.Trim()).ToArray();
        for (int level = 1; level <= 3; level++)
        {
            Assert.Contains("[PackItem" + level + "/HasPassedBtn] \"" + level + "\"", lines);
        }
        for (int level = 4; level <= 6; level++)
        {
            Assert.Contains("[PackItem" + level + "/HasPassedBtn] \"" + level + "\" (disabled)", lines);
        }
        Assert.EndsWith("MapUI_PassedStage", Stage(2));
        Assert.EndsWith("MapUI_CurrentStage", Stage(3));
        // On opening, the map scrolls so the current slot, 3, sits within one unit of the view's
        // centre, over the first chapter's background.
        Assert.InRange(FromViewCentre("PackItem3"), -1, 1);
        Assert.Equal("PlayUI_Bg_01", Background());

        BackDoor(game, "gotolevel", "4");
        // After gotolevel 4 the current level is 5. The view has not moved, so slot 5 lies 100 to
        // 200 units above the centre until the locate button scrolls to it and the second
        // chapter's background shows.
        Assert.InRange(FromViewCentre("PackItem5"), 100, 200);
        game.Run("click LocateBtn", "wait 3");
        Assert.InRange(FromViewCentre("PackItem5"), -1, 1);
        Assert.Equal("PlayUI_Bg_02", Background());

        // A background the pool hands out again keeps one effect, and shows none once locked.
        PackBg bg = Driver.Find("BgPanle").GetComponentsInChildren<PackBg>().Single();
        bg.InitBg("PlayUI_Bg_01", false, 1);
        bg.InitBg("PlayUI_Bg_01", false, 1);
        game.Run("wait 0.1");
        // Setting up the same background twice must leave exactly one effect layer, with inactive
        // ones counted too.
        Assert.Single(bg.GetComponentsInChildren<ParticleLayerSet>(true));
        bg.InitBg("PlayUI_Bg_02", true, 1);
        game.Run("wait 0.1");
        // A background set up as locked shows no active effect layer.
        Assert.Empty(bg.GetComponentsInChildren<ParticleLayerSet>());

        game.Run("click PackItem2", "wait 1");
        Assert.Contains("CurrentLevelTxt: \"Level 2\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void AfterTheLastLevelNextShowsComingSoonWhoseOkGoesToTheMapWithTheComingSoonSlot()
    {
        Driver game = Game.Start();
        // gotolevel 5 makes 6, the last level, the current one.
        BackDoor(game, "gotolevel", "5");
        game.Run("click LevelBtn", "wait 1");
        game.Complete(6);
        game.Run("click NextBtn", "wait 1");
        // The coming-soon window is last in the dump and has nothing but its Ok button.
        Assert.EndsWith("== ComingSoonUI\n  [BtnOk]", game.Screen());

        game.Run("click BtnOk", "wait 3");
        string screen = game.Screen();
        Assert.StartsWith("== PackUI", screen);
        Assert.Contains("[PackItem6/HasPassedBtn] \"6\"\n", screen);
        // Beyond the last real slot the map lists slot 301, whose tap opens the coming-soon window
        // again rather than a level.
        Assert.Contains("[PackItem301/HasPassedBtn] \"301\"\n", screen);
        game.Run("click PackItem301", "wait 1");
        screen = game.Screen();
        Assert.EndsWith("== ComingSoonUI\n  [BtnOk]", screen);
        Assert.DoesNotContain("PlayUI", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void RateAfterLevel2CreditsItsCoinsThenThanksForFiveStarsOrFeedbackBelow()
    {
        foreach (int stars in new[] { 5, 3 })
        {
            Driver game = Game.Start();
            // gotolevel 1 leaves level 2 current, and completing it opens the rate window with its
            // first star. The Rated preference is already 1 at that point.
            BackDoor(game, "gotolevel", "1");
            game.Run("click LevelBtn", "wait 1");
            game.Complete(2);
            Assert.Contains("== RateUI\n  [RateStar/Star1]", game.Screen());
            Assert.Equal(1, PlayerPrefs.GetInt("Rated"));

            game.Run("click Star" + stars, "click OkBtn", "wait 3");
            string screen = game.Screen();
            // The rating pays 50 coins. The balance of 360 is 300 plus these 50 plus the 10-coin
            // completion reward seen for level 1.
            Assert.Contains("LuckText: \"Here are 50 coins!\"", screen);
            Assert.Contains("CoinText: \"360\"", screen);
            Assert.Contains("GoleCountTxt: \"360\"", screen);

            game.Run("click OkBtn");
            // Five stars lead to a rate button that opens a store link and closes the window.
            // Fewer stars lead to a contact button that opens a mail link and leaves the rate
            // window showing its contact page.
            if (stars == 5)
            {
                Assert.Contains("OpenURL: https://www.brivarix.example/store", Log(game, "click RateBtn", "wait 1"));
                Assert.DoesNotContain("RateUI", game.Screen());
            }
            else
            {
                Assert.Contains("OpenURL: mailto:support@brivarix.example", Log(game, "click ContactUsBtn"));
                Assert.EndsWith("== RateUI\n  [RateContactUs/ContactUsBtn]\n  [RateContactUs/CloseBtn]", game.Screen());
            }
            Assert.Empty(FrameRunner.Errors);
        }
    }
}
