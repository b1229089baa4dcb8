/*
 * Checks the game's outside services through the captured log and the data folder. These are
 * Facebook events, the snapshot file, the more-games slots (filled from a fetched list or left as
 * in the scene), the level-complete particle effect and the destination's trigger.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    [Fact]
    public void FacebookIsInitialisedAndLogsCompletedLevelsAndHintClicks()
    {
        Start();
        Assert.Contains("[Facebook] app activated", TakeLog());

        Run("click Start", "click SelectCity1", "click 1");
        Solve();
        // Completing City1's first level sends a level event for level 1; Next, Hint and WatchAd
        // then send a hint click with a count of 1.
        Assert.Contains("[Facebook] event fb_mobile_level_achieved {fb_content_id=World 1_Level1, fb_level=1}", TakeLog());

        Run("click Next", "click Hint", "click WatchAd");
        Assert.Contains("[Facebook] event Click Hint {CountClick=1}", TakeLog());
    }

    [Fact]
    public void ASnapshotIsWrittenWhenALevelsMainBoxAppears()
    {
        Start();
        // No snapshot exists after start; it is written once a level with its MainBox is opened.
        Assert.False(File.Exists(Path.Combine(data, "snapshot.png")));

        Run("click Start", "click SelectCity1", "click 1");
        Assert.True(File.Exists(Path.Combine(data, "snapshot.png")));
    }

    [Fact]
    public void MoreGamesSlotsTakeTheFirstTwoEntriesAndOpenTheirLinks()
    {
        Start();
        Assert.Equal("Block Garden", host.scene.moreGames.itemGame1.transform.GetChild(1).GetComponent<tk2dTextMesh>().text);
        Assert.Equal("Tile Harbour", host.scene.moreGames.itemGame2.transform.GetChild(1).GetComponent<tk2dTextMesh>().text);

        Run("click MoreGame1", "click MoreGame2");
        var log = TakeLog();
        Assert.Contains("OpenURL https://games.example/block-garden", log);
        Assert.Contains("OpenURL https://games.example/tile-harbour", log);
    }

    [Fact]
    public void AnUnreachableMoreGamesListLeavesTheSlotsAsTheyWere()
    {
        // Setup points the list at a file that is never written, so the fetch logs a WWW error;
        // the slots keep their scene text, and MoreGame1 opens its default link.
        Start(s => s.moreGames.url = "file://" + Path.Combine(data, "missing.json"));

        Assert.Contains("WWW Error: ", TakeLog());
        Assert.Equal("MoreGame2", host.scene.moreGames.itemGame2.transform.GetChild(1).GetComponent<tk2dTextMesh>().text);
        Run("click MoreGame1");
        Assert.Contains("OpenURL https://itunes.apple.com//app/idAPP_ID_1", TakeLog());
    }

    [Fact]
    public void LevelCompleteEffectRestartsItsEmissionAFrameAfterItIsEnabled()
    {
        Start();
        Run("click Start", "click SelectCity1", "click 1");
        Solve();
        var effect = Game.levelCompleteScreen.transform.Find("Effect").gameObject;
        var particles = effect.GetComponentsInChildren<ParticleSystem>()[0];
        Assert.True(particles.enableEmission && particles.isPlaying);

        // Disabling and enabling the effect turns emission off; one Engine.Frame of Host.Step
        // later it is on again.
        effect.SetActive(false);
        effect.SetActive(true);
        Assert.False(particles.enableEmission);
        Engine.Frame(Host.Step);
        Assert.True(particles.enableEmission);
    }

    [Fact]
    public void TheDestinationReactsWhenTheMainBoxEntersIt()
    {
        Start();
        Run("click Start", "click SelectCity1", "click 1", "drag 11.25 0 2.25 0", "drag 9 11.25 9 2.25");
        // The earlier moves' lines are taken, so only the final MainBox drag's output is checked.
        TakeLog();

        Run("drag 2.25 9 20.25 9");
        var log = TakeLog();
        Assert.Contains("Level1bla", log);
        Assert.Contains("triggered : MainBox", log);
    }
}
