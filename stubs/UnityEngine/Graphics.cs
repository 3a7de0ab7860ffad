// Stand-in for the Unity engine: rendering, animation, effects, audio and Unity UI kept as data.
// Nothing is drawn; sounds played and stopped are printed by clip name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name) { color = source.color; mainTextureOffset = source.mainTextureOffset; }
        /// <summary>
        /// Only the _Color property is kept in this stub, while Unity's SetColor stores a value
        /// under any shader property name.
        /// </summary>
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] Material instance;

        /// <summary>The renderer's own copy of its material, made on first read.</summary>
        public Material material
        {
            get
            {
                if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial);
                return instance;
            }
            set { sharedMaterial = value; instance = null; }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // A clip that doesn't loop counts as finished at once here. In Unity, isPlaying stays
            // true until the clip has played to its end.
            isPlaying = loop;
            Engine.Print("sound", clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Print("sound", "stop " + clip.name);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1;

        /// <summary>Clamped to the range 0 to 1, as Unity does.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
    }
}
