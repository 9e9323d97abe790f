// Stand-in for the Unity engine's rendering, physics and audio components (UnityEngine: Renderer,
// MeshRenderer, SpriteRenderer, TextMesh, Camera, Collider, BoxCollider, Physics, Sprite, Texture,
// AudioSource, Canvas, CanvasRenderer). Nothing is drawn or played: each keeps the state that the
// game sets, bounds and hit tests are computed from the objects' boxes, and the camera maps the
// screen one to one onto the world.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>
        /// The size of the art that the renderer draws, in its object's own space. Not Unity's API:
        /// there is no art here, so the start gives each placeholder its size.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 0);

        /// <summary>The world box around the rotated, scaled art.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 local = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(local.x, 0, 0), ay = r * new Vector3(0, local.y, 0), az = r * new Vector3(0, 0, local.z);
                Vector3 extents = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.position, extents * 2);
            }
        }

        /// <summary>A text is as wide as its longest line.</summary>
        Vector3 LocalSize
        {
            get
            {
                TextMesh text = GetComponent<TextMesh>();
                if (text == null) return size;
                string[] lines = (text.text ?? string.Empty).Split('\n');
                return new Vector3(lines.Max(l => l.Length) * 0.1f * text.characterSize, lines.Length * 0.15f * text.characterSize, 0);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Color color = Color.white;
    }

    public enum TextAnchor
    {
        UpperLeft, UpperRight
    }

    public enum FontStyle
    {
        Normal, Italic
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = string.Empty;

        public Color color = Color.white;

        public TextAnchor anchor;

        public int fontSize;

        public FontStyle fontStyle;

        public float characterSize = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public bool orthographic = true;

        /// <summary>The enabled camera tagged MainCamera, else the first one.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        /// <summary>A ray into the screen through the point, from in front of everything.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, -10000), Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public Vector3 size = Vector3.one;

        /// <summary>The ray against the box in the object's own space (a slab test).</summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            float t = Math.Max(near, 0);
            Vector3 point = transform.TransformPoint(origin + direction * t);
            hitInfo.distance = Vector3.Distance(ray.origin, point);
            hitInfo.point = point;
            hitInfo.collider = this;
            return hitInfo.distance <= maxDistance;
        }
    }

    public static class Physics
    {
        /// <summary>Whether any collider in the scene lies on the ray closer than the distance.</summary>
        public static bool Raycast(Ray ray, float maxDistance)
        {
            foreach (GameObject go in Engine.GameObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    RaycastHit hit;
                    if (c.Raycast(ray, out hit, maxDistance) && hit.distance < maxDistance) return true;
                }
            }
            return false;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound here: a source only notes whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;

        public void SetColor(Color color) { this.color = color; }

        public void SetAlpha(float alpha) { color.a = alpha; }

        public float GetAlpha() { return color.a; }
    }
}
