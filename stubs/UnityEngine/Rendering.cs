// A stand-in for the Unity engine (no rendering): cameras, renderers, textures, sprites, the
// animator with its animation events, the editor's gizmos and a stand-in for the device camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // the camera whose object is tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (var component in Engine.components)
                {
                    if (component is Camera camera && camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material => _material ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void Apply() { }
    }

    // The device camera is not here: a generated picture that changes while it plays.
    public class WebCamTexture : Texture
    {
        DateTime startTime;
        public bool isPlaying { get; private set; }

        public WebCamTexture()
        {
            width = 64;
            height = 48;
            name = "WebCamTexture";
        }

        public void Play() { isPlaying = true; startTime = DateTime.Now; }
        public void Stop() => isPlaying = false;

        public Color[] GetPixels()
        {
            float shift = (float)(DateTime.Now - startTime).TotalSeconds;
            Color[] colors = new Color[width * height];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = new Color((i % width / (float)width + shift) % 1f, i / width / (float)height, 0.5f);
            }
            return colors;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float time, string function)> events = new Dictionary<string, (float, string)>();
        readonly List<(float timeLeft, string function)> pending = new List<(float, string)>();
        public string lastTrigger { get; private set; }

        // an animation event of the clip that the trigger plays: the function is called by name at the clip's time
        public void AddEvent(string trigger, float time, string function) => events[trigger] = (time, function);

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (events.TryGetValue(name, out var animationEvent)) pending.Add(animationEvent);
        }

        private void Update()
        {
            for (int i = 0; i < pending.Count; i++) pending[i] = (pending[i].timeLeft - Time.deltaTime, pending[i].function);
            var due = pending.FindAll(animationEvent => animationEvent.timeLeft <= 0f);
            pending.RemoveAll(animationEvent => animationEvent.timeLeft <= 0f);
            foreach (var animationEvent in due) gameObject.SendMessage(animationEvent.function);
        }
    }

    // The editor's scene view is not here: the lines drawn are kept for whoever looks.
    public static class Gizmos
    {
        public static readonly List<(Color color, Vector3 from, Vector3 to)> lines = new List<(Color, Vector3, Vector3)>();
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((color, from, to));
    }
}
