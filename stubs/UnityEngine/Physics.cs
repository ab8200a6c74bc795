// Stand-in for Unity's UnityEngine.Physics, Physics2D, RaycastHit, RaycastHit2D and LayerMask (no physics
// simulation here): raycasts against the enabled colliders of active objects in the loaded scenes (see
// Colliders.cs for their shapes), honouring the layer mask (1 << gameObject.layer; by default every layer but
// "Ignore Raycast", layer 2) and the maximum distance, nearest hit first.
namespace UnityEngine
{
    public class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                Vector3 normal;
                if (collider.enabled && collider.gameObject.activeInHierarchy && (layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.IntersectRay(ray, out distance, out normal) && distance <= maxDistance
                    && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit(collider, ray.GetPoint(distance), normal, distance);
                    found = true;
                }
            }
            return found;
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }
    }

    public class Physics2D
    {
        // A ray in the XY plane (z is ignored); a zero direction tests the point itself. Colliders the ray starts
        // in are hit at distance 0, as Unity does by default.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = Physics.DefaultRaycastLayers)
        {
            Vector2 normalized = direction.normalized;
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                float hitDistance;
                if (collider.isActiveAndEnabled && (layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.IntersectRay2D(origin, normalized, out hitDistance) && hitDistance <= distance
                    && (hit.collider == null || hitDistance < hit.distance))
                {
                    hit = new RaycastHit2D(collider, origin + normalized * hitDistance, hitDistance);
                }
            }
            return hit;
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider2D collider { get; }

        public Vector2 point { get; set; }

        public float distance { get; set; }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }
    }
}
