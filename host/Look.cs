using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the screen shows, as text: each shown object that carries words, a bone or a button,
    /// with its name and place. World objects show when they are active, drawn and inside the
    /// camera's view; UI objects when they are active, under enabled canvases and not faded out.
    /// </summary>
    public static class Look
    {
        public static void Write(TextWriter output)
        {
            foreach (GameObject go in Shown())
            {
                output.WriteLine(Describe(go));
            }
        }

        public static string Describe(GameObject go)
        {
            Vector3 p = go.transform.position;
            string line = go.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
            TextMesh mesh = go.GetComponent<TextMesh>();
            Text text = go.GetComponent<Text>();
            InputField input = go.GetComponent<InputField>();
            BoneUnity bone = go.GetComponent<BoneUnity>();
            if (mesh != null) line += " \"" + mesh.text.Replace("\n", "\\n") + "\"";
            if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            if (input != null) line += " \"" + input.text + "\" <input>";
            // Face up is what the bone's sprite shows (BoneGenerator sets "... front" or "... back").
            if (bone != null && bone.Bone != null && bone.SpriteBone != null && bone.SpriteBone.CurrentSpriteName.EndsWith(" front")) line += " [" + bone.Bone.SideA + "|" + bone.Bone.SideB + "]";
            if (IsButton(go)) line += " <button>";
            return line;
        }

        /// <summary>The shown object of that name (or path ending), else any active one.</summary>
        public static GameObject Find(string name)
        {
            return Shown().FirstOrDefault(go => Matches(go, name)) ?? Engine.GameObjects.FirstOrDefault(go => go.activeInHierarchy && Matches(go, name));
        }

        static bool Matches(GameObject go, string name)
        {
            if (go.name == name) return true;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
                if (path == name) return true;
            }
            return false;
        }

        public static IEnumerable<GameObject> Shown()
        {
            // The camera is looked up once: Camera.main searches the whole scene.
            Camera camera = Camera.main;
            return Engine.GameObjects.Where(go => go.activeInHierarchy && IsShown(go, camera) && (Carries(go) || IsButton(go)));
        }

        static bool Carries(GameObject go)
        {
            return go.GetComponent<TextMesh>() != null && go.GetComponent<TextMesh>().text.Length > 0
                || go.GetComponent<Text>() != null && go.GetComponent<Text>().text.Length > 0
                || go.GetComponent<BoneUnity>() != null
                || go.GetComponent<InputField>() != null;
        }

        static bool IsButton(GameObject go)
        {
            tk2dSimpleButton simple = go.GetComponent<tk2dSimpleButton>();
            tk2dEmptyButton empty = go.GetComponent<tk2dEmptyButton>();
            Button button = go.GetComponent<Button>();
            return simple != null && simple.enabled && simple.Enabled
                || empty != null && empty.enabled && empty.Enabled
                || button != null && button.enabled && button.interactable;
        }

        static bool IsShown(GameObject go, Camera camera)
        {
            CanvasRenderer canvasRenderer = go.GetComponent<CanvasRenderer>();
            if (canvasRenderer != null)
            {
                Graphic graphic = go.GetComponent<Graphic>();
                return (graphic == null || graphic.enabled && graphic.color.a > 0) && canvasRenderer.GetAlpha() > 0 && CanvasEnabled(go.transform) && OnScreen(go.transform, camera);
            }
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null && !renderer.enabled) return false;
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && mesh.color.a <= 0) return false;
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            if (sprite != null && sprite.color.a <= 0) return false;
            return InView(go.transform.position, camera);
        }

        /// <summary>A disabled canvas draws nothing under it.</summary>
        static bool CanvasEnabled(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }

        /// <summary>A UI object inside the screen's pixels around its canvas, or in view on a world-space canvas.</summary>
        static bool OnScreen(Transform t, Camera camera)
        {
            Transform root = t;
            while (root.parent != null && root.GetComponent<Canvas>() == null) root = root.parent;
            // A canvas inside the world (a world-space canvas) shows what is in the camera's view.
            if (root.parent != null) return InView(t.position, camera);
            Vector3 p = t.position - root.position;
            return Mathf.Abs(p.x) <= Screen.width / 2 && Mathf.Abs(p.y) <= Screen.height / 2;
        }

        /// <summary>Inside the main camera's orthographic view.</summary>
        static bool InView(Vector3 p, Camera camera)
        {
            if (camera == null) return true;
            Vector3 c = camera.transform.position;
            float height = camera.orthographicSize, width = height * Screen.width / Screen.height;
            return Mathf.Abs(p.x - c.x) <= width && Mathf.Abs(p.y - c.y) <= height;
        }
    }
}
