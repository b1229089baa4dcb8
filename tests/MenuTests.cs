/*
 * Checks menu screens against seeded PlayerPrefs: the sound toggle and its persistence, world
 * counts, tints and gates, level buttons with locks and stars, screen changes with their music,
 * and the rate and quit buttons. Most tests seed progress, click through screens by name and read
 * the objects GameManager exposes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SoundToggleFlipsTheSpriteAndMusicAndIsRestoredAtTheNextStart()
    {
        Start();
        Run("click Sound");
        Assert.Equal("Music_Off", Game.soundFxSprite.spriteName);
        Assert.True(Game.audioSource.mute);
        Assert.Equal(0, Saved("TAG_UNBLOCK_SOUNDFX"));

        Run("click Sound");
        Assert.Equal("Music_On", Game.soundFxSprite.spriteName);
        Assert.True(Game.audioSource.isPlaying && !Game.audioSource.mute);
        Assert.Equal(1, Saved("TAG_UNBLOCK_SOUNDFX"));

        Run("click Sound");
        // The third toggle leaves sound off. The engine is shut down and a new host started on the
        // same data folder, so the muted state must come from the saved value.
        Engine.Shutdown();
        host = new Host(data);
        Assert.Equal("Music_Off", Game.soundFxSprite.spriteName);
        Assert.True(Game.audioSource.mute);
    }

    [Fact]
    public void WorldListShowsSavedCountsAndTintsOpenedWorlds()
    {
        Start("LevelCompleted0=7", "LevelCompleted3=49", "LevelCompleted4=99", "LevelCompleted5=12");
        Run("click Start");

        Assert.Equal("Level 7/50", Game.worldCity1TextMesh.text);
        Assert.Equal("Level 49/50", Game.worldForest2TextMesh.text);
        Assert.Equal("Level 12/100", Game.worldArabTextMesh.text);
        // With these counts, bt4 and bt5 are expected at red 255, and bt6 and bt7 dimmed to 0.5.
        Assert.Equal(255, Game.bt4.color.r);
        Assert.Equal(255, Game.bt5.color.r);
        Assert.Equal(0.5f, Game.bt6.color.r);
        Assert.Equal(0.5f, Game.bt7.color.r);
    }

    /// <summary>
    /// The rows put the gate at 49 for Pyramid and at 99 for Arab and Halloween, each read from the
    /// preceding world's key; one short keeps the world screen up.
    /// </summary>
    [Theory]
    [InlineData("SelectPyramid", "LevelCompleted3", 48, false)]
    [InlineData("SelectPyramid", "LevelCompleted3", 49, true)]
    [InlineData("SelectArab", "LevelCompleted4", 98, false)]
    [InlineData("SelectHalloween", "LevelCompleted6", 99, true)]
    public void LaterWorldsOpenOnlyWhenThePreviousWorldReachesItsGate(string world, string key, int count, bool opens)
    {
        Start(key + "=" + count);
        Run("click Start", "click " + world);

        Assert.Equal(opens, Game.selectLevelScreenRef.activeSelf);
        Assert.Equal(!opens, Game.selectWorldScreenRef.activeSelf);
    }

    [Fact]
    public void ChoosingAWorldShowsOnlyItsPanelWithLevelsUnlockedToTheSavedCount()
    {
        // With 3 saved, the first four buttons, indices 0 to 3, are unlocked and clickable. The
        // newest, index 3, is tinted yellow, and Click reports false on the locked fifth.
        Start("LevelCompleted1=3");
        Run("click Start", "click SelectCity2");

        for (int w = 0; w < 8; w++) Assert.Equal(w == 1, host.scene.worldPanels[w].activeSelf);
        var levels = host.scene.levelManager.LevelEasys;
        for (int i = 0; i < 50; i++)
        {
            Assert.Equal(i > 3, levels[i].transform.Find("Lock").gameObject.activeSelf);
            Assert.Equal(i <= 3, levels[i].GetComponent<BoxCollider>().enabled);
        }
        Assert.Equal(new Color(255, 255, 0, 255), levels[3].transform.GetChild(0).GetComponent<tk2dSprite>().color);
        Assert.Equal(new Color(255, 255, 255, 255), levels[2].transform.GetChild(0).GetComponent<tk2dSprite>().color);

        Assert.False(host.Click("5"));
        Assert.True(host.Click("4"));
    }

    [Theory]
    [InlineData(1, "stars stars_bg stars_bg")]
    [InlineData(2, "stars stars stars_bg")]
    [InlineData(3, "stars stars stars")]
    public void LevelButtonsShowTheSavedStars(int saved, string sprites)
    {
        // The key's trailing 1 matches Levels[1]; a saved n lights the first n stars and leaves
        // the rest as stars_bg.
        Start("TAG_UNBLOCKCAR_LEVELMOVES_FOR1=" + saved);
        Run("click Start", "click SelectCity1");

        var stars = host.scene.levelManager.Levels[1].transform.Find("Stars");
        Assert.Equal(sprites, string.Join(" ", new[] { 0, 1, 2 }.Select(i => stars.GetChild(i).GetComponent<tk2dSprite>().spriteName)));
    }

    [Fact]
    public void ChoosingALevelShowsItsBoardNumberAndBestMoves()
    {
        // BestMove0_4 belongs to City1's fifth level and is shown after the slash; a level with no
        // saved best shows --.
        Start("LevelCompleted0=5", "BestMove0_4=7");
        Run("click Start", "click SelectCity1", "click 5");

        Assert.True(Level(4).gameObject.activeSelf);
        Assert.True(Game.gamePlayScreen.activeSelf);
        Assert.False(Game.selectLevelScreenRef.activeSelf);
        Assert.Equal("Level-5", Game.levelTextMesh.text);
        Assert.Equal("Move-0/7", Game.levelMovesTextMesh.text);
        Assert.Equal("game", Game.audioSource.clip.name);
        Assert.Equal(new Vector3(2.25f, 9, 0), Position(4, "MainBox"));

        Run("click Back", "click 1");
        Assert.Equal("Move-0/--", Game.levelMovesTextMesh.text);
        Assert.False(Level(4).gameObject.activeSelf);
    }

    [Fact]
    public void BackButtonsMoveBetweenScreensWithTheirMusic()
    {
        Start();
        // Each step checks which screen is active and which clip plays: level_select on the level
        // list, menu at home.
        Run("click Start", "click SelectCity1", "click 1", "click Back");
        Assert.True(Game.selectLevelScreenRef.activeSelf);
        Assert.False(Game.gamePlayScreen.activeSelf || Level(0).gameObject.activeSelf);
        Assert.Equal("level_select", Game.audioSource.clip.name);

        Run("click BackWorld");
        Assert.True(Game.selectWorldScreenRef.activeSelf);
        Assert.False(Game.selectLevelScreenRef.activeSelf);

        Run("click SelectCity1", "click 1");
        Solve();
        Run("click LevelList");
        Assert.True(Game.selectLevelScreenRef.activeSelf);
        Assert.False(Game.levelCompleteScreen.activeSelf);

        Run("click 2");
        Solve();
        Run("click Home");
        Assert.True(Game.startScreenRef.activeSelf);
        Assert.False(Game.levelCompleteScreen.activeSelf);
        Assert.Equal("menu", Game.audioSource.clip.name);
    }

    [Fact]
    public void RatePromptsShowAndQuitEndsTheGame()
    {
        Start();
        Run("click RateStart");
        Assert.True(Game.RateStart.activeSelf);

        Run("click Start", "click SelectCity1", "click 1");
        Solve();
        Run("click RateLevel");
        Assert.True(Game.RateLevel.activeSelf);

        // Quit is checked through Engine.QuitRequested.
        Run("click Home", "click Quit");
        Assert.True(Engine.QuitRequested);
    }
}
