using UnityEngine;

/// <summary>
/// Builds the tile editor's scene in code: a small grid, the block that is painted on it with its
/// left, right and above edge pieces, and a sprite button that saves the layout.
/// </summary>
public static class TileScene
{
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(4, 2, -10);
        RTTileManager manager = new GameObject("RTTileManager", typeof(RTTileManager)).GetComponent<RTTileManager>();
        manager.tileSize = Vector2.one;
        manager.mapSize = new Vector2(8, 5);
        manager.tileSprite = new Sprite();
        manager.tileDefaultColor = Color.white;
        manager.tileHoverColor = Color.gray;

        GameObject block = Engine.Prefab("Block", typeof(SpriteRenderer), typeof(RTSpawnable));
        RTSpawnable.Surrondings edges = block.GetComponent<RTSpawnable>().surrondings;
        edges.left = Edge("LeftEdge", block, -0.45f, 0);
        edges.right = Edge("RightEdge", block, 0.45f, 0);
        edges.above = Edge("AboveEdge", block, 0, 0.45f);
        manager.spawnable = block.GetComponent<RTSpawnable>();

        UIButton2 save = new GameObject("SaveButton", typeof(UIButton2)).GetComponent<UIButton2>();
        save.transform.position = new Vector3(10, 0);
        save.target = manager.gameObject;
        save.method = "Save";
        save.tweenProperties.Scale = new Vector3(0.9f, 0.9f, 1);
        save.tweenProperties.Position = new Vector3(0, -0.1f);
        save.tweenProperties.Color = Color.gray;
    }

    static GameObject Edge(string name, GameObject block, float x, float y)
    {
        GameObject edge = new GameObject(name, typeof(SpriteRenderer));
        edge.transform.SetParent(block.transform, false);
        edge.transform.localPosition = new Vector3(x, y);
        return edge;
    }
}
