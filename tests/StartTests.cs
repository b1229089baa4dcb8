/*
 * Checks that starting with the sound tag at 0 shows the start screen with muted, stopped menu
 * music, and that clicking Start hides it and shows level progress.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheStartScreenWithMenuMusicAndRestoresSoundOff()
    {
        Start("TAG_UNBLOCK_SOUNDFX=0");

        Assert.True(Game.startScreenRef.activeSelf);
        Assert.Equal("Music_Off", Game.soundFxSprite.spriteName);
        Assert.Equal("menu", Game.audioSource.clip.name);
        Assert.True(Game.audioSource.mute);
        Assert.False(Game.audioSource.isPlaying);
        // Alpha compared to two decimal places, so the black mask is effectively transparent.
        Assert.Equal(0, Game.blackMask.color.a, 2);
    }

    [Fact]
    public void StartScreenLeadsToTheWorldList()
    {
        Start();
        Assert.Contains("music: menu (playing)", Show());

        Run("click Start");

        Assert.False(Game.startScreenRef.activeSelf);
        Assert.Contains("Progress \"Level 0/50\"", Show());
    }
}
