// Stand-in for Unity's Camera, as an orthographic 2D camera (engine, not rebuilt).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera, this stub
        /// ignores tags and returns the first enabled camera it finds.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var o in World.FindObjects(typeof(Camera), false))
                    if (((Camera)o).enabled) return (Camera)o;
                return null;
            }
        }

        /// <summary>
        /// Unlike Unity, these conversions ignore the camera's rotation, its rect and the
        /// orthographic flag.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            float h = orthographicSize * 2f, w = h * aspect;
            return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }
}
