// Stand-in for the Unity engine (UnityEngine): orthographic cameras on a fixed 320x480 screen.
// Nothing is drawn; the camera only maps between screen and world.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float _orthographicSize = 5;
        private Rect _rect = new Rect(0, 0, 1, 1);
        private float _aspect = -1;

        public bool orthographic { get; set; } = true;
        public float depth { get; set; }

        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }

        /// <summary>The normalized viewport on the screen.</summary>
        public Rect rect { get { return _rect; } set { _rect = value; } }

        public Rect pixelRect
        {
            get
            {
                return new Rect(_rect.x * Screen.width, _rect.y * Screen.height,
                    _rect.width * Screen.width, _rect.height * Screen.height);
            }
        }

        /// <summary>Width over height of the viewport, unless set.</summary>
        public float aspect
        {
            get { return _aspect > 0 ? _aspect : pixelRect.width / pixelRect.height; }
            set { _aspect = value; }
        }

        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go._active || go.tag != "MainCamera")
                        continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Screen pixels to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            float x = (position.x - pixels.x - pixels.width / 2) / (pixels.height / 2) * _orthographicSize;
            float y = (position.y - pixels.y - pixels.height / 2) / (pixels.height / 2) * _orthographicSize;
            // A set aspect stretches the view across the viewport's width.
            x *= aspect / (pixels.width / pixels.height);
            Transform t = transform;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right) / (aspect / (pixels.width / pixels.height));
            float y = Vector3.Dot(d, t.up);
            return new Vector3(pixels.x + pixels.width / 2 + x / _orthographicSize * (pixels.height / 2),
                pixels.y + pixels.height / 2 + y / _orthographicSize * (pixels.height / 2),
                Vector3.Dot(d, t.forward));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            position.z = 0;
            return new Ray(ScreenToWorldPoint(position), transform.forward);
        }
    }
}
