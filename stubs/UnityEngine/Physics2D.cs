// Stand-in for Unity's engine (UnityEngine): plain 2D physics. Colliders are axis-aligned boxes in the
// world; Engine.Frame moves the bodies and sends the trigger messages.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), Size(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y))));
            }
        }

        internal abstract Vector3 Size(Vector3 scale);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector3 Size(Vector3 scale) { return Vector3.Scale(size, scale); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector3 Size(Vector3 scale) { return Vector3.one * (2 * radius * System.Math.Max(scale.x, scale.y)); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        public bool isKinematic;
        internal Vector2 force;

        // Unity's default force mode: the force acts over the next physics step.
        public void AddForce(Vector2 f) { force += f; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
    }
}
