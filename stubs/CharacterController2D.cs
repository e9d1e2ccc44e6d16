// Stand-in for the CharacterController2D plugin (global namespace, as Knight.cs uses it): move() slides
// its object's collider against the solid colliders of other objects, stopping at them and setting
// isGrounded and isWalled; its object's trigger messages are passed on as events.
using System;
using System.Linq;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    const float skin = 0.01f;

    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerStayEvent;
    public event Action<Collider2D> onTriggerExitEvent;

    [HideInInspector]
    public Vector3 velocity;
    public bool isGrounded;
    public bool isWalled;

    void OnTriggerEnter2D(Collider2D col) { Raise(onTriggerEnterEvent, col); }
    void OnTriggerStay2D(Collider2D col) { Raise(onTriggerStayEvent, col); }
    void OnTriggerExit2D(Collider2D col) { Raise(onTriggerExitEvent, col); }

    static void Raise(Action<Collider2D> handler, Collider2D col)
    {
        if (handler != null)
        {
            handler(col);
        }
    }

    // Moves along x, then along y, each stopped at the nearest solid in the way.
    public void move(Vector3 delta)
    {
        Bounds b = GetComponent<Collider2D>().bounds;
        // Every enabled non-trigger collider of another object counts as solid, where the plugin
        // tests only the layers in its platform mask; there are no slopes or one-way platforms
        // here either, which the plugin handles.
        var solids = Engine.Active<Collider2D>().Where(c => c.enabled && !c.isTrigger && c.GetComponentInParent<CharacterController2D>() != this).ToList();
        isGrounded = isWalled = false;
        foreach (Collider2D s in solids)
        {
            Bounds o = s.bounds;
            if (o.max.y <= b.min.y + skin || o.min.y >= b.max.y - skin)
            {
                continue;
            }
            if (delta.x > 0 && o.min.x >= b.max.x - skin && o.min.x < b.max.x + delta.x)
            {
                delta.x = Math.Max(0, o.min.x - b.max.x);
                Hit(s, Vector3.left);
            }
            else if (delta.x < 0 && o.max.x <= b.min.x + skin && o.max.x > b.min.x + delta.x)
            {
                delta.x = Math.Min(0, o.max.x - b.min.x);
                Hit(s, Vector3.right);
            }
        }
        b.center += new Vector3(delta.x, 0);
        foreach (Collider2D s in solids)
        {
            Bounds o = s.bounds;
            if (o.max.x <= b.min.x + skin || o.min.x >= b.max.x - skin)
            {
                continue;
            }
            if (delta.y <= 0 && o.max.y <= b.min.y + skin && o.max.y >= b.min.y + delta.y - skin)
            {
                delta.y = Math.Max(delta.y, o.max.y - b.min.y);
                isGrounded = true;
                Hit(s, Vector3.up);
            }
            else if (delta.y > 0 && o.min.y >= b.max.y - skin && o.min.y < b.max.y + delta.y)
            {
                delta.y = Math.Max(0, o.min.y - b.max.y);
                Hit(s, -Vector3.up);
            }
        }
        transform.position += new Vector3(delta.x, delta.y);
        if (Time.deltaTime > 0)
        {
            velocity = new Vector3(delta.x, delta.y) / Time.deltaTime;
        }
    }

    void Hit(Collider2D s, Vector2 normal)
    {
        isWalled |= normal.x != 0;
        if (onControllerCollidedEvent != null)
        {
            onControllerCollidedEvent(new RaycastHit2D { collider = s, normal = normal });
        }
    }
}
