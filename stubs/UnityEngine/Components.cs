// Stand-in for Unity's built-in components that the game uses: Camera (orthographic), Sprite,
// SpriteRenderer, Rigidbody2D, the 2D box collider, BoxCollider, Animation and TextMesh. Sprites
// are blank placeholders with a name.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        /// <summary>
        /// Camera.main here is the first enabled camera on an active object, whatever its tag,
        /// while Unity's Camera.main returns only a camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.Hierarchy().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy); }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (screen.y - pixelHeight / 2f) * UnitsPerPixel, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (world.y - p.y) / UnitsPerPixel + pixelHeight / 2f, world.z - p.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;

        /// <summary>Force over one physics step with mass 1.</summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Extent { get { return new Vector2(0f, 0f); } }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector2 ea = Extent, eb = other.Extent;
            // Boxes here ignore rotation, and the strict comparison keeps boxes that only touch
            // edge to edge apart; Unity's box colliders turn with the transform.
            return Math.Abs(a.x - b.x) < ea.x + eb.x && Math.Abs(a.y - b.y) < ea.y + eb.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Extent
        {
            get { Vector3 s = transform.localScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); }
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class Animation : Behaviour
    {
        public bool Play()
        {
            Console.WriteLine("Animation played: " + name);
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
