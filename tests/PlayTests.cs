/*
 * Checks dragging, blocking, undo and reset on City1's first level, which the constructor opens.
 * xUnit builds a new instance, and so a fresh host, for each test.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    public PlayTests()
    {
        Start();
        Run("click Start", "click SelectCity1", "click 1");
    }

    [Fact]
    public void DraggedBlockFollowsItsAxisSnapsToTheGridAndCountsTheMove()
    {
        // The drag ends at (4.25, 3), but Block2 moves only along x and lands at 2.25; dragging it
        // toward 4.25 leaves it there and adds no move.
        Run("drag 11.25 0 4.25 3");
        Assert.Equal(new Vector3(2.25f, 0, 0), Position(0, "Block2"));
        Assert.Equal("Move-1/--", Game.levelMovesTextMesh.text);
        Assert.Equal(1, Game.GetCurrentLevelMoves());

        Run("drag 2.25 0 4.25 0");
        Assert.Equal(new Vector3(2.25f, 0, 0), Position(0, "Block2"));
        Assert.Equal(1, Game.GetCurrentLevelMoves());

        Run("drag 9 11.25 7 7.25");
        Assert.Equal(new Vector3(9, 6.75f, 0), Position(0, "Block1"));
        Assert.Equal("Move-2/--", Game.levelMovesTextMesh.text);
    }

    [Fact]
    public void BlocksStopAtNeighboursWallsAndTheExit()
    {
        // Block1 stops at 6.75 however far it is dragged down. Block2 cannot go right and MainBox
        // cannot go left, so only Block1's drag counts.
        Run("drag 9 11.25 9 -20");
        Assert.Equal(new Vector3(9, 6.75f, 0), Position(0, "Block1"));

        Run("drag 11.25 0 40 0", "drag 2.25 9 -20 9");
        Assert.Equal(new Vector3(11.25f, 0, 0), Position(0, "Block2"));
        Assert.Equal(new Vector3(2.25f, 9, 0), Position(0, "MainBox"));
        Assert.Equal(1, Game.GetCurrentLevelMoves());

        // Once the path is clear, MainBox goes no further than 20.25, where Solve leaves it.
        Run("drag 11.25 0 2.25 0", "drag 9 6.75 9 -20", "drag 2.25 9 60 9");
        Assert.Equal(new Vector3(20.25f, 9, 0), Position(0, "MainBox"));
    }

    [Fact]
    public void UndoPutsTheLastMovedBlockBack()
    {
        // Undo returns only Block1; Block2 keeps its move.
        Run("drag 11.25 0 2.25 0", "drag 9 11.25 9 2.25", "click Undo");

        Assert.Equal(new Vector3(9, 11.25f, 0), Position(0, "Block1"));
        Assert.Equal(new Vector3(2.25f, 0, 0), Position(0, "Block2"));
        Assert.Equal("Move-1/--", Game.levelMovesTextMesh.text);
    }

    [Fact]
    public void ResetPutsEveryBlockBackAndClearsTheMoves()
    {
        Run("drag 11.25 0 2.25 0", "drag 9 11.25 9 2.25", "click Reset");

        Assert.Equal(new Vector3(9, 11.25f, 0), Position(0, "Block1"));
        Assert.Equal(new Vector3(11.25f, 0, 0), Position(0, "Block2"));
        Assert.Equal("Move-0/--", Game.levelMovesTextMesh.text);
        Assert.Equal(0, Game.GetCurrentLevelMoves());
    }
}
