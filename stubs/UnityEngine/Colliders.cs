// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider and Collider2D (no physics simulation
// here): shapes that Physics.Raycast and Physics2D.Raycast test rays against. A box is the oriented box of its
// center/size under the transform; a sphere its center with radius times the largest lossyScale axis.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The distance along the ray (its direction normalized) where it enters the shape; false when it misses or
        // starts inside, as Unity's raycasts do not detect a collider they start in.
        internal virtual bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal bool IntersectBox(Vector3 center, Vector3 size, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
            Vector3 origin = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 direction = toLocal.MultiplyVector(ray.direction);
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - Mathf.Abs(size[i]) * 0.5f;
                float max = center[i] + Mathf.Abs(size[i]) * 0.5f;
                if (direction[i] == 0f)
                {
                    if (origin[i] < min || origin[i] > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - origin[i]) / direction[i];
                float t2 = (max - origin[i]) / direction[i];
                float side = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    side = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = side;
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (axis < 0 || tMin < 0f)
            {
                return false;
            }
            distance = tMin;
            // The face normal through the inverse transpose of the transform: row `axis` of toLocal.
            normal = (new Vector3(toLocal[axis, 0], toLocal[axis, 1], toLocal[axis, 2]) * sign).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            return IntersectBox(center, size, ray, out distance, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 scale = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            Vector3 worldCenter = transform.TransformPoint(center);
            Vector3 toOrigin = ray.origin - worldCenter;
            float b = Vector3.Dot(toOrigin, ray.direction);
            float c = toOrigin.sqrMagnitude - r * r;
            float discriminant = b * b - c;
            if (c <= 0f || discriminant < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(discriminant);
            if (distance < 0f)
            {
                return false;
            }
            normal = (ray.GetPoint(distance) - worldCenter).normalized;
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        // The distance along the 2D ray (in the XY plane) where it meets the shape; 0 when it starts inside.
        internal virtual bool IntersectRay2D(Vector2 origin, Vector2 direction, out float distance)
        {
            distance = 0f;
            return false;
        }
    }
}
