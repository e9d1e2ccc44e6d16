/*
 * Checks the tile editor. Mouse commands paint and erase blocks on a grid, and each block hides
 * the edge pieces it shares with its neighbours. The save button is pressed with raw mouse input,
 * and a restart loads the saved grid.
 */
using System;
using UnityEngine;
using Xunit;

// The tile editor.
public class TileTests : GameTest
{
    [Fact]
    public void BlocksArePaintedWithTheirEdgesRemovedSavedAndLoadedAgain()
    {
        Start(tiles: true);
        // Left clicks paint (2,0), (3,0), (3,1) and (4,0), the right click erases (4,0), and the
        // last command only moves the cursor, shown as + at (6,3).
        Run("mouse 2 0 left", "mouse 3 0 left", "mouse 3 1 left", "mouse 4 0 left", "mouse 4 0 right", "mouse 6 3");
        Assert.EndsWith("......+.\n........\n...#....\n..##....\n", Show().Replace(Environment.NewLine, "\n"));
        RTTileManager tiles = Singleton<RTTileManager>.Instance;
        RTSpawnable.Surrondings left = tiles.tiles[2][0].spawnable.surrondings, right = tiles.tiles[3][0].spawnable.surrondings;
        // Block (2,0) keeps its left and top edges but hides the right one it shares with (3,0).
        Assert.Equal(new[] { true, false, true }, new[] { left.left.activeSelf, left.right.activeSelf, left.above.activeSelf });
        // Block (3,0) hides its left edge, next to (2,0), and its top edge, under (3,1).
        Assert.Equal(new[] { false, false }, new[] { right.left.activeSelf, right.above.activeSelf });

        UIButton2 save = UnityEngine.Object.FindObjectOfType<UIButton2>();
        Input.MoveMouse(save.transform.position);
        Input.MouseButton(0, true);
        // Holding the button for three frames shows it shrinking while pressed. The release in the
        // next step triggers the save.
        Host.Frames(3);
        Assert.True(save.transform.localScale.x < 1);
        Input.MouseButton(0, false);
        Host.Frames(1);
        Assert.Contains("Save", Log);

        Start(tiles: true);
        // Only the block rows are compared after reload.
        Assert.EndsWith("...#....\n..##....\n", Show().Replace(Environment.NewLine, "\n"));
        // Edges are worked out again on load, so (2,0) still hides its right edge.
        Assert.False(Singleton<RTTileManager>.Instance.tiles[2][0].spawnable.surrondings.right.activeSelf);
    }
}
