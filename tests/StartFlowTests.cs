/*
 * Checks what happens around starting the game: the consent pages, connect and log-out with its
 * one-time reward, the daily reward chest, the special offer and the shop with not-paid and paid
 * purchases, and restore. Each test starts from a fresh save unless keepSave is passed. The
 * IAPService and AdsService calls set up the next purchase or restore result, or a banner, before
 * the game acts on it. StartInChapter2 edits preferences between two starts so the second start
 * reads them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrivaRix.Host;
using HiStudioGames.Ads;
using HiStudioGames.IAP;
using UnityEngine;
using Xunit;

public class StartFlowTests
{
    /// <summary>A start past the first chapter (level 4), today's daily reward taken or not.</summary>
    private static Driver StartInChapter2(bool rewardTaken)
    {
        // The first start creates a save to edit. MaxLevelId 4 puts the player past the first
        // chapter. Writing today's date in yyyy-MM-dd form marks the daily reward as taken. The
        // second start, keeping the save, then runs the start flow with these values.
        Game.Start();
        PlayerPrefs.SetInt("MaxLevelId", 4);
        if (rewardTaken)
        {
            PlayerPrefs.SetString("DailyRewardDate", DateTime.Now.ToString("yyyy-MM-dd"));
        }
        return Game.Start(keepSave: true);
    }

    [Fact]
    public void ConsentPagesOpenOnlyInTheEuAndOnceAnsweredDoNotComeBack()
    {
        // Outside the EU the consent page never shows.
        Assert.DoesNotContain("YourHelpIsNeededUI", Game.Start().Screen());

        Driver game = Game.Start(inEU: true);
        Assert.Contains("== YourHelpIsNeededUI", game.Screen());
        game.Run("click NoSupportBtn", "click DetailsBtn");
        Assert.Contains("== HelpSupportUI", game.Screen());
        game.Run("click AcceptBtn", "click AcceptBtn");
        Assert.DoesNotContain("YourHelpIsNeededUI", game.Screen());
        // A default of -1 tells a missing key apart from the 0 the game stores once the pages are
        // answered.
        Assert.Equal(0, PlayerPrefs.GetInt("GdprOpen", -1));

        Assert.DoesNotContain("YourHelpIsNeededUI", Game.Start(keepSave: true, inEU: true).Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void FacebookConnectPaysTheRewardOnceAndHidesTheConnectButton()
    {
        Driver game = Game.Start();
        game.Run("click ConnectBtn", "wait 2");
        string screen = game.Screen();
        // Connecting pays 200: 300 + 200 = 500. The connect button is then hidden.
        Assert.Contains("GoleCountTxt: \"500\"", screen);
        Assert.DoesNotContain("[ConnectBtn]", screen);

        game.Run("click SettingsBtn", "wait 1", "click FacebookBtn", "click YesButton", "click FacebookBtn", "wait 2");
        screen = game.Screen();
        Assert.Contains("[FacebookBtn] \"Log out\"", screen);
        // Logging out and back in from settings leaves the balance at 500, so the reward is paid
        // only once.
        Assert.Contains("GoleCountTxt: \"500\"", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void FacebookLogOutFromSettingsBringsBackTheConnectButton()
    {
        Driver game = Game.Start();
        game.Run("click ConnectBtn", "wait 2", "click SettingsBtn", "wait 1", "click FacebookBtn", "click OutButton");
        Assert.Contains("[FacebookBtn] \"Log out\"", game.Screen());

        game.Run("click FacebookBtn", "click YesButton");
        string screen = game.Screen();
        Assert.DoesNotContain("FaceBookLoadingUI", screen);
        Assert.Contains("[FacebookBtn] \"Connect\"", screen);
        Assert.Contains("[ConnectBtn]", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void DailyRewardChestIsCreditedOnceThenTheOfferOpens()
    {
        Driver game = StartInChapter2(rewardTaken: false);
        Assert.Contains("[ThirdToggle] off", game.Screen());
        game.Run("click ThirdToggle", "wait 3");
        // The third chest pays 100. After the two Ok buttons the balance is 400, and the special
        // offer opens next.
        Assert.Contains("GoldText: \"+100\"", game.Screen());
        game.Run("click OkBtn", "click OkBtn", "wait 3");
        string screen = game.Screen();
        Assert.Contains("GoleCountTxt: \"400\"", screen);
        Assert.Contains("== SpecialOfferUI", screen);

        // A restart with the same save does not offer the daily reward again and keeps 400.
        screen = Game.Start(keepSave: true).Screen();
        Assert.DoesNotContain("DailyRewardSelectUI", screen);
        Assert.Contains("GoleCountTxt: \"400\"", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void SpecialOfferNotPaidStaysUsableAndCloses()
    {
        Driver game = StartInChapter2(rewardTaken: true);
        string screen = game.Screen();
        Assert.Contains("== SpecialOfferUI", screen);
        Assert.Contains("DollarText: \"$1.99\"", screen);
        Assert.Contains("GoldCoinText: \"600\"", screen);

        // The default purchase result is not paid. The offer stays closable and opens again from
        // the recommend button.
        game.Run("click PurchaseBtn", "click CloseBtn");
        Assert.DoesNotContain("SpecialOfferUI", game.Screen());
        game.Run("click RecommendBtn");
        Assert.Contains("== SpecialOfferUI", game.Screen());
        // A bottom banner lifts the offer by half its height.
        AdsService.ShowBanner(BannerPosition.Bottom);
        // The banner is taken to be 100 high, so the offer is lifted by half of it, 50.
        Assert.Equal(50, Driver.Find("TopObj").transform.localPosition.y);
        // The not-paid answer released the lock: a paid purchase goes through and closes the offer.
        IAPService.SetNextPurchasePaid();
        game.Run("click PurchaseBtn", "wait 3");
        Assert.DoesNotContain("SpecialOfferUI", game.Screen());
        // The paid offer adds 600: 300 + 600 = 900, and the offer closes.
        Assert.Contains("GoleCountTxt: \"900\"", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void ShopListsTheProductsAndANotPaidPurchaseKeepsItUsable()
    {
        Driver game = Game.Start();
        game.Run("click ShopBtn", "wait 1");
        string screen = game.Screen();
        Assert.Contains("GoldCoinNumTxt: \"1200\"", screen);
        Assert.Contains("[ShopItem/BuyBtn] \"$4.99\"", screen);
        Assert.Contains("RecommendTxt: \"Popular\"", screen);
        Assert.Contains("DiscountTxt: \"20%\\nOFF\"", screen);

        game.Run("click ShopItem[2]/BuyBtn", "wait 2");
        // A not-paid buy leaves the balance at 300.
        Assert.Contains("GoleCountTxt: \"300\"", game.Screen());
        game.Run("click CloseBtn", "wait 1");
        Assert.DoesNotContain("ShopUI", game.Screen());

        // Opened again, the rows keep the settings data's order.
        game.Run("click ShopBtn", "wait 1");
        // The prices, read in screen order, keep the same row order after the shop is reopened.
        Assert.Equal("$0.99 $4.99 $9.99 $1.99", string.Join(" ", Regex.Matches(game.Screen(), @"\[ShopItem/BuyBtn\] ""([^""]*)""").Select(m => m.Groups[1].Value)));

        // A bottom banner lifts the panel by half its height.
        game.Run("click CloseBtn", "wait 1");
        AdsService.ShowBanner(BannerPosition.Bottom);
        game.Run("click ShopBtn", "wait 1");
        Assert.Equal(50, Driver.Find("controlPosObj").transform.localPosition.y);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void ShopPaidPurchaseAfterANotPaidOneCreditsTheCoinsAndHidesTheOnceOnlyItem()
    {
        Driver game = Game.Start();
        game.Run("click ShopBtn", "wait 1", "click ShopItem[2]/BuyBtn", "wait 1");
        IAPService.SetNextPurchasePaid();
        game.Run("click ShopItem[4]/BuyBtn", "wait 2");
        string screen = game.Screen();
        // After a not-paid buy, a paid buy of the fourth row adds 600, giving 900, and its $1.99
        // row is no longer listed.
        Assert.Contains("GoleCountTxt: \"900\"", screen);
        Assert.DoesNotContain("\"$1.99\"", screen);
        Assert.Contains("[ShopItem/BuyBtn] \"$9.99\"", screen);
        Assert.Empty(FrameRunner.Errors);
    }

    [Fact]
    public void RestoreShowsItsResultAndOkCloses()
    {
        Driver game = Game.Start();
        game.Run("click SettingsBtn", "wait 1", "click RestoreBtn");
        // Without a preset result, restore shows the failure page. Its Ok button closes the wait
        // window.
        Assert.Contains("[FailedOkBtn]", game.Screen());
        game.Run("click FailedOkBtn");
        Assert.DoesNotContain("WaitUI", game.Screen());

        IAPService.SetNextRestore(RestoreResult.Success);
        game.Run("click RestoreBtn");
        Assert.Contains("[SuccessOkBtn]", game.Screen());
        game.Run("click SuccessOkBtn");
        Assert.DoesNotContain("WaitUI", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }
}
