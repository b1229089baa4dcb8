/*
 * Checks the hint overlay, a level's first child, which watching a rewarded video from the hint
 * popup reveals.
 */
using Xunit;

public class HintTests : GameTest
{
    bool HintShown(int level) { return Level(level).GetChild(0).gameObject.activeSelf; }

    [Fact]
    public void WatchingTheVideoRevealsTheHintUntilAnotherLevelLoads()
    {
        Start("LevelCompleted0=5");
        Run("click Start", "click SelectCity1", "click 2", "click Hint");
        Assert.True(Game.popupHint.activeSelf);

        // After the video the hint is revealed at once, and its second and third children are
        // sorted 0 and 1.
        Run("click WatchAd");
        Assert.False(Game.popupHint.activeSelf);
        Assert.True(HintShown(1));
        var hint = Level(1).GetChild(0);
        Assert.Equal(0, hint.GetChild(1).GetComponent<tk2dSprite>().SortingOrder);
        Assert.Equal(1, hint.GetChild(2).GetComponent<tk2dSprite>().SortingOrder);

        Run("click HideHint");
        Assert.False(HintShown(1));
        TakeLog();
        // A second Hint on the same level reveals it again with no popup and no video.
        Run("click Hint");
        Assert.True(HintShown(1));
        Assert.False(Game.popupHint.activeSelf);
        Assert.DoesNotContain("rewarded video shown", TakeLog());

        // Loading level 3 hides the hint again and brings back the popup.
        Run("click Back", "click 3", "click Hint");
        Assert.True(Game.popupHint.activeSelf);
        Assert.False(HintShown(2));
        Run("click ClosePopup");
        Assert.False(Game.popupHint.activeSelf);
    }

    [Fact]
    public void HintOfAHundredLevelWorldIsItsOwnLevels()
    {
        Start("LevelCompleted3=49", "LevelCompleted5=5", "LevelCompleted4=99");
        // Arab's levels are expected from index 300, so its level 3 is Level(302).
        Run("click Start", "click SelectArab", "click 3", "click Hint", "click WatchAd");

        Assert.True(HintShown(302));
        Run("click HideHint");
        Assert.False(HintShown(302));
    }
}
