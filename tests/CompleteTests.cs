/*
 * Plays levels to completion through clicks and drags. Checks the level-complete screen, saved
 * PlayerPrefs values, unlocking, the rate screen, the Next button, level loading and interstitial
 * timing. Play walks from the start screen to a level, progress is seeded as key=value lines given
 * to Start, and Solve finishes the shown board in three moves.
 */
using Xunit;

public class CompleteTests : GameTest
{
    void Play(string world, int level)
    {
        Run("click Start", "click " + world, "click " + level);
    }

    [Fact]
    public void CompletingShowsTheMovesSavesTheBestAndUnlocksTheNextLevel()
    {
        Start();
        Play("SelectCity1", 1);
        // Moves Block2 part way first, so the following Solve still works but takes four moves;
        // the replays then save the better 3, and a later 4 leaves it at 3.
        Run("drag 11.25 0 6.75 0");
        Solve();

        Assert.True(Game.levelCompleteScreen.activeSelf);
        Assert.False(Game.gamePlayScreen.activeSelf);
        Assert.Equal("4", Game.numberLevelCompleteTextMesh.text);
        Assert.Equal(4, Saved("BestMove0_0"));
        Assert.Equal(1, Saved("LevelCompleted0"));
        var next = host.scene.levelManager.Levels[1];
        Assert.False(next.transform.Find("Lock").gameObject.activeSelf);
        Assert.True(next.GetComponent<UnityEngine.BoxCollider>().enabled);

        Run("click PlayAgain");
        Solve();
        Assert.Equal(3, Saved("BestMove0_0"));

        Run("click PlayAgain", "drag 11.25 0 6.75 0");
        Solve();
        Assert.Equal(3, Saved("BestMove0_0"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsTheSavedProgress()
    {
        // Completing level 3 with 9 already saved is expected to leave the count at 9 rather than
        // lower it.
        Start("LevelCompleted0=9");
        Play("SelectCity1", 3);
        Solve();

        Assert.Equal(9, Saved("LevelCompleted0"));
    }

    [Fact]
    public void RateScreenShowsOnLevelElevenOnceASession()
    {
        // Level 10 completes without the rate screen and level 11 brings it up; after it is
        // hidden, completing level 22 in the same session does not.
        Start("LevelCompleted0=30");
        Play("SelectCity1", 10);
        Solve();
        Assert.False(Game.rateAppScreen.activeSelf);

        Run("click Next");
        Solve();
        Assert.True(Game.rateAppScreen.activeSelf);

        Game.rateAppScreen.SetActive(false);
        Run("click LevelList", "click 22");
        Solve();
        Assert.False(Game.rateAppScreen.activeSelf);
    }

    [Theory]
    [InlineData("SelectCity1", 50, false)]
    [InlineData("SelectCity1", 49, true)]
    [InlineData("SelectPyramid", 100, false)]
    [InlineData("SelectPyramid", 99, true)]
    public void NextIsHiddenOnAWorldsLastLevel(string world, int level, bool nextShown)
    {
        // LevelCompleted3=49 opens Pyramid and LevelCompleted4=99 unlocks its level 100; a world's
        // last level, 50 for City1 and 100 for Pyramid, is expected to hide Next.
        Start("LevelCompleted0=49", "LevelCompleted3=49", "LevelCompleted4=99");
        Play(world, level);
        Solve();

        Assert.True(Game.levelCompleteScreen.activeSelf);
        Assert.Equal(nextShown, Game.nextButton.activeSelf);
    }

    [Theory]
    [InlineData("SelectCity2", "LevelCompleted1=10", 50)]
    [InlineData("SelectPyramid", "LevelCompleted4=10", 200)]
    public void NextPrevAndPlayAgainLoadTheRightLevelOfTheWorld(string world, string saved, int first)
    {
        Start("LevelCompleted3=49", saved);
        Play(world, 5);
        Solve();

        Run("click Next");
        Assert.Equal("Level-6", Game.levelTextMesh.text);
        // Levels are indexed across worlds: City2's first level sits at 50 and Pyramid's at 200,
        // so level 6 of City2 is Level(55). Only the loaded level is active.
        Assert.True(Level(first + 5).gameObject.activeSelf);
        Assert.False(Level(first + 4).gameObject.activeSelf);

        Solve();
        Run("click Prev");
        Assert.Equal("Level-5", Game.levelTextMesh.text);
        Assert.True(Level(first + 4).gameObject.activeSelf);
        Assert.False(Level(first + 5).gameObject.activeSelf);

        Solve();
        Run("click PlayAgain");
        // PlayAgain clears the moves and shows 3, the best the earlier solves saved.
        Assert.Equal("Move-0/3", Game.levelMovesTextMesh.text);
        Assert.True(Level(first + 4).gameObject.activeSelf);
        Assert.Equal(new UnityEngine.Vector3(2.25f, 9, 0), Position(first + 4, "MainBox"));
    }

    [Fact]
    public void AnInterstitialShowsOnEveryThirdCompletionOrReset()
    {
        Start();
        Play("SelectCity1", 1);
        // Two resets show nothing and the third shows an interstitial; after that, no show follows
        // the next completion or PlayAgain, and the completion after those shows one again.
        Run("click Reset", "click Reset");
        Assert.DoesNotContain("Show Inters", TakeLog());

        Run("click Reset");
        Assert.Contains("Ads: Call Show Inters Unity!", TakeLog());

        Solve();
        Run("click PlayAgain");
        Assert.DoesNotContain("Show Inters", TakeLog());
        Solve();
        Assert.Contains("Ads: Call Show Inters Unity!", TakeLog());
    }
}
