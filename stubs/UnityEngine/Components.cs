// Stand-in for Unity's built-in components the game uses: colliders (sphere overlap for triggers),
// Rigidbody2D, Camera, SpriteRenderer, TextMesh, AudioSource. No rendering, no sound.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        internal virtual float WorldRadius { get { return 0; } }

        public Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(transform.position, new Vector3(r, r, r) * 2); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
        }
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component { }

    public class Collision2D
    {
        public Transform transform;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera named "Main Camera".</summary>
        public static Camera main
        {
            // Found by the object name "Main Camera", unlike Unity, which takes the first enabled
            // camera tagged MainCamera.
            get { var go = GameObject.Find("Main Camera"); return go == null ? null : go.GetComponent<Camera>(); }
        }

        /// <summary>Screen pixels to world units of an orthographic camera centred on the screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag, which stays true until Stop, unlike Unity, where playback ends by
        /// itself when the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
