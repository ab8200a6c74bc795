// Stand-in for Unity's UnityEngine.Camera and UnityEngine.CameraClearFlags (nothing is drawn here): a plain
// perspective or orthographic camera over Screen.width x Screen.height and its viewport rect, looking along +z of
// its transform. Points go world -> camera space (OpenGL convention, as Unity: forward is -z) -> clip space through
// projectionMatrix (computed, or the one the game set) -> screen pixels, and back the same way.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    public class Camera : Behaviour
    {
        private bool m_CustomProjection;
        private Matrix4x4 m_ProjectionMatrix;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        // The viewport, in 0..1 of the screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float depth { get; set; }

        public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public float aspect
        {
            get { return rect.width * Screen.width / (rect.height * Screen.height); }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_CustomProjection)
                {
                    return m_ProjectionMatrix;
                }
                if (orthographic)
                {
                    float halfWidth = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-halfWidth, halfWidth, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set
            {
                m_ProjectionMatrix = value;
                m_CustomProjection = true;
            }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20;
                m.m21 = -m.m21;
                m.m22 = -m.m22;
                m.m23 = -m.m23;
                return m;
            }
        }

        public void ResetProjectionMatrix()
        {
            m_CustomProjection = false;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector3 ndc = projectionMatrix.MultiplyPoint(view);
            return new Vector3(
                (rect.x + (ndc.x + 1f) * 0.5f * rect.width) * Screen.width,
                (rect.y + (ndc.y + 1f) * 0.5f * rect.height) * Screen.height,
                -view.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 near;
            Vector3 far;
            ViewLine(position, out near, out far);
            float t = (position.z + near.z) / (near.z - far.z);
            return CameraToWorld().MultiplyPoint3x4(near + (far - near) * t);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(
                (rect.x + position.x * rect.width) * Screen.width,
                (rect.y + position.y * rect.height) * Screen.height,
                position.z));
        }

        // A ray from the near clip plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near;
            Vector3 far;
            ViewLine(position, out near, out far);
            Matrix4x4 cameraToWorld = CameraToWorld();
            Vector3 origin = cameraToWorld.MultiplyPoint3x4(near);
            return new Ray(origin, cameraToWorld.MultiplyPoint3x4(far) - origin);
        }

        // The camera-space points on the near and far clip planes that the screen point covers.
        private void ViewLine(Vector3 screen, out Vector3 near, out Vector3 far)
        {
            float x = (screen.x / Screen.width - rect.x) / rect.width * 2f - 1f;
            float y = (screen.y / Screen.height - rect.y) / rect.height * 2f - 1f;
            Matrix4x4 inverse = projectionMatrix.inverse;
            near = inverse.MultiplyPoint(new Vector3(x, y, -1f));
            far = inverse.MultiplyPoint(new Vector3(x, y, 1f));
        }

        private Matrix4x4 CameraToWorld()
        {
            Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            m.m02 = -m.m02;
            m.m12 = -m.m12;
            m.m22 = -m.m22;
            return m;
        }
    }
}
