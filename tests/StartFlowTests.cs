using BrivaRix.Host;
using UnityEngine;
using Xunit;

public class StartFlowTests
{
    [Fact]
    public void ConsentPagesOpenOnlyInTheEuAndOnceAnsweredDoNotComeBack()
    {
        Assert.DoesNotContain("YourHelpIsNeededUI", Game.Start().Screen());

        Driver game = Game.Start(inEU: true);
        Assert.Contains("== YourHelpIsNeededUI", game.Screen());
        game.Run("click NoSupportBtn", "click DetailsBtn");
        Assert.Contains("== HelpSupportUI", game.Screen());
        game.Run("click AcceptBtn", "click AcceptBtn");
        Assert.DoesNotContain("YourHelpIsNeededUI", game.Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("GdprOpen", -1));

        Assert.DoesNotContain("YourHelpIsNeededUI", Game.Start(keepSave: true, inEU: true).Screen());
        Assert.Empty(FrameRunner.Errors);
    }
}
