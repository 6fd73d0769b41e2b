// Stand-in for the Unity engine's 2D physics: Physics2D, RaycastHit2D, Collider2D, Collision2D and Rigidbody2D
// (plain: no collider is simulated, so every query finds nothing; MovePosition moves the transform at once).
namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -5) { return default(RaycastHit2D); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -5) { return default(RaycastHit2D); }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -5) { return default(RaycastHit2D); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5) { return null; }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) { return null; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public float distance { get; }
        public Vector2 normal { get; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }
}
