/*
 * Records which of a tile's four neighbours hold a spawnable. The values are worked out once, when
 * the object is built from the column-major tile grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class RTTileSurrondings
{
    public RTTile tile;

    public bool right;
    public bool left;
    public bool above;
    public bool below;

    public RTTileSurrondings(RTTile tile, List<List<RTTile>> tiles)
    {
        this.tile = tile;

        right = CheckDirection(1, 0, tiles);
        left = CheckDirection(-1, 0, tiles);
        above = CheckDirection(0, 1, tiles);
        below = CheckDirection(0, -1, tiles);
    }

    /// <summary>
    /// The offsets are added to the tile's indexes, and a neighbour outside the grid counts as
    /// empty; for example, left is false on column 0.
    /// </summary>
    public bool CheckDirection(int x, int y, List<List<RTTile>> tiles)
    {
        return tile.indexX + x < tiles.Count && tile.indexX + x > -1 && tile.indexY + y > -1 && tile.indexY + y < tiles[tile.indexX + x].Count ? tiles[tile.indexX + x][tile.indexY + y].spawnable != null : false;
    }
}
