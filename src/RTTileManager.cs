/*
 * Builds a mapSize grid of RTTile objects as columns indexed tiles[x][y] and places or removes
 * copies of one spawnable prefab on them. After each change it refreshes every tile from its four
 * neighbours. Occupancy is saved to PlayerPrefs under a single key as nested JSON arrays of
 * Spawnable flags. On Start it is reloaded by spawning on each flagged cell, which needs the grid
 * to exist first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

public class RTTileManager : Singleton<RTTileManager>
{

    public Vector2 startPos;
    public Vector2 tileSize;
    public Vector2 mapSize;

    public Sprite tileSprite;

    public Color tileDefaultColor;
    public Color tileHoverColor;

    public RTSpawnable spawnable;

    public List<List<RTTile>> tiles;

    void Awake()
    {
        tiles = new List<List<RTTile>>();
    }

    // Use this for initialization
    void Start()
    {
        // Load indexes tiles[x][y], so the grid must be generated before it runs.
        GenerateTiles();	
        Load();	
    }
	
    void GenerateTiles()
    {
        for (int x = 0; x < mapSize.x; x++)
        {
            List<RTTile> column = new List<RTTile>();

            for (int y = 0; y < mapSize.y; y++)
            {
                RTTile tile = (new GameObject("Tile")).AddComponent<RTTile>();
                tile.gameObject.transform.parent = transform;
                tile.gameObject.transform.localScale = tileSize;
                tile.gameObject.transform.localRotation = Quaternion.identity;
                tile.sprite.sprite = tileSprite;
                tile.defaultColor = tileDefaultColor;
                tile.hoverColor = tileHoverColor;
                tile.indexX = x;
                tile.indexY = y;

                // Example: with startPos (0,0) and tileSize (2,2), the tile at x=3, y=1 sits at
                // local (6,2).
                float _x = startPos.x + (tileSize.x * x);
                float _y = startPos.y + (tileSize.y * y);

                tile.gameObject.transform.localPosition = new Vector2(_x,_y);

                column.Add(tile);
            }

            tiles.Add(column);
        }

    }
  
    public void SpawnOn(RTTile tile)
    {
        // Removing first keeps at most one spawnable per tile.
        RemoveOn(tile);

        // The instance has no parent, so the local position set on it is its world position.
        GameObject spawnableInstance = Instantiate(spawnable.gameObject);
        spawnableInstance.transform.localPosition = tile.transform.localPosition;

        tile.spawnable = spawnableInstance.GetComponent<RTSpawnable>();

        // A new spawnable changes its neighbours' edges as well, so surroundings are rebuilt for
        // every tile, not just this one.
        Refresh();
    }

    public void RemoveOn(RTTile tile)
    {
        tile.RemoveSpawnable();

        Refresh();
    }

    public void Refresh()
    {
        // Each call walks the whole grid, and Load calls SpawnOn once per flagged cell, so loading
        // does one full refresh per saved spawnable.
        tiles.ForEach(x => x.ForEach(y => y.Refresh(new RTTileSurrondings(y, tiles))));
    }

    public bool CanExist(RTTile tile)
    {
        // canX accepts indexX from 0 to mapSize.x-1. canY is true on row 0; otherwise it needs a
        // spawnable on the tile directly below and indexY below mapSize.y.
        bool canX = !(tile.indexX <= -1 || tile.indexX >= mapSize.x);
        bool canY =  tile.indexY == 0 ? true : tiles[tile.indexX][tile.indexY - 1].spawnable != null && (tile.indexY > 0 && tile.indexY < mapSize.y);

        return canX && canY == true ? true : false;
    }

    public RTTileSurrondings GetTileSurroundings(RTTile tile)
    {
        return new RTTileSurrondings(tile, tiles);
    }

    public void Save()
    {
        Debug.Log("Save");
        // The outer array holds one array per column in x order, and each holds a {Spawnable:
        // bool} object per cell in y order, matching tiles[x][y].
        JSONArray columnArray = new JSONArray();

        tiles.ForEach(column =>
        {
            JSONArray columnJson = new JSONArray();
            column.ForEach(cell =>
            {
                JSONObject jsonCell = new JSONObject();
                jsonCell.Add("Spawnable", cell.spawnable != null);
                columnJson.Add(jsonCell);
            });
            columnArray.Add(columnJson);
        });

        Debug.Log(columnArray.ToString());

        PlayerPrefs.SetString("RTSystem", columnArray.ToString());
    }

    public void Load()
    {
        Debug.Log("Load");
        string jsonText = PlayerPrefs.GetString("RTSystem", "");

        // With no saved data the grid stays empty.
        if (string.IsNullOrEmpty(jsonText))
            return;

        JSONArray columnArray = JSONArray.Parse(jsonText);
        List<JSONValue> columns = columnArray.ToList();

        // Loop bounds come from the saved arrays rather than mapSize, so the saved grid must be no
        // larger than the current one.
        for (int x = 0; x < columns.Count; x++)
        {
            for(int y = 0; y < columns[x].Array.ToList().Count; y++)
            {
                JSONObject jsonCell = columns[x].Array.ToList()[y].Obj;
                
                bool spawnable = jsonCell.GetBoolean("Spawnable");
                if(spawnable)
                {
                    SpawnOn(tiles[x][y]);
                }
            }
        }



    
    }



}
