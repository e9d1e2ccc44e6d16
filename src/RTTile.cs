/*
 * A clickable grid cell that tints on hover and passes paint or erase input to the RTTileManager
 * singleton, which places or removes its spawnable. Refresh then hides each of the spawnable's
 * edge pieces whose neighbour is occupied.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer), typeof(BoxCollider2D))]
public class RTTile : MonoBehaviour
{
    public SpriteRenderer sprite;
    public BoxCollider2D collider;

    public Color defaultColor;
    public Color hoverColor;

    public int indexX;
    public int indexY;

    public RTSpawnable spawnable;

    /// <summary>
    /// Awake runs inside AddComponent, so RTTileManager.GenerateTiles can set sprite.sprite on the
    /// very next line; fetching these in Start would leave them null at that point.
    /// </summary>
    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        collider = GetComponent<BoxCollider2D>();
    }

    // Use this for initialization
    void Start()
    {
        sprite.material.color = defaultColor;
        sprite.sortingOrder = 20;
        collider.size = Vector2.one;
        collider.isTrigger = false;
    }


    /// <summary>
    /// Each edge piece is shown only when the neighbour on that side is empty; for example, with
    /// only the left neighbour occupied, left is hidden while right and above stay visible.
    /// </summary>
    public void Refresh(RTTileSurrondings sur)
    {
        if (spawnable != null)
        {
            spawnable.surrondings.left.SetActive(!sur.left);
            spawnable.surrondings.right.SetActive(!sur.right);
            spawnable.surrondings.above.SetActive(!sur.above);
        }
    }

    public void RemoveSpawnable()
    {
        if (spawnable != null)
        {
            Destroy(spawnable.gameObject);
        }
    }

    /// <summary>
    /// One touch paints and two or more erase; with a mouse, entering while the left button is held
    /// paints and the right button erases, so dragging fills a row of tiles.
    /// </summary>
    void OnMouseEnter()
    {
        sprite.material.color = hoverColor;

        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
                Singleton<RTTileManager>.Instance.SpawnOn(this);
            else
                Singleton<RTTileManager>.Instance.RemoveOn(this);
        }
        else
        {
            if (Input.GetMouseButton(0))
                Singleton<RTTileManager>.Instance.SpawnOn(this);
            else if (Input.GetMouseButton(1))
                Singleton<RTTileManager>.Instance.RemoveOn(this);
        }
    }

    /// <summary>
    /// While touching, this spawns or removes on every frame the pointer stays here; with a mouse
    /// it acts only on the press frame, so clicking the tile already under the cursor works.
    /// </summary>
    void OnMouseOver()
    {
        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
                Singleton<RTTileManager>.Instance.SpawnOn(this);
            else
                Singleton<RTTileManager>.Instance.RemoveOn(this);
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
                Singleton<RTTileManager>.Instance.SpawnOn(this);
            else if (Input.GetMouseButtonDown(1))
                Singleton<RTTileManager>.Instance.RemoveOn(this);
        }
    }

    void OnMouseExit()
    {
        sprite.material.color = defaultColor;
    }


}
