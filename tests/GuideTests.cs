/*
 * Plays the first level's guide in a booted game. Each step shows its text or lifts its button
 * when reached, and ends on its own action: a swap, OK, the hint button, a tap, then the bonus
 * word message. A restart on the same save shows no guide.
 */
using BrivaRix.Host;
using UnityEngine;
using Xunit;

public class GuideTests
{
    [Fact]
    public void GuideStepsShowOnTheirLevelFinishOnTheirActionAndDoNotComeBack()
    {
        Driver game = Game.Start();
        game.Run("click LevelBtn", "wait 1");
        Assert.Contains("TalkInfoLabel: \"Swap T and C to spell CAT!\"", game.Screen());

        game.Run("click 0", "click 2", "wait 1");
        Assert.Contains("[SureButton] \"OK\"", game.Screen());
        game.Run("click SureButton", "wait 1");
        // The hint button is lifted above the dim layer.
        Assert.Contains("== Guide\n  [HintBtn] \"2\"", game.Screen());
        game.Run("click HintBtn", "wait 1");
        Assert.Contains("TalkInfoLabel: \"Tap anywhere to go on.\"", game.Screen());
        game.Run("click HideButton", "wait 1");
        Assert.DoesNotContain("== Guide", game.Screen());

        Assert.True(game.Spell(1, "GOD"));
        game.Run("wait 2");
        Assert.Contains("TalkInfoLabel: \"Bonus word found: GOD! Bonus words fill the chest.\"", game.Screen());
        game.Run("click SureButton", "wait 1", "quit");

        // Fresh singletons on the kept save folder, so the guide's finished steps can only come
        // from the save.
        game = Game.Start(keepSave: true);
        game.Run("click LevelBtn", "wait 1");
        Assert.DoesNotContain("== Guide", game.Screen());
        Assert.Empty(FrameRunner.Errors);
    }
}
