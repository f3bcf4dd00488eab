// Stand-in for the Unity engine's cameras, audio, animation, effects and rendering, kept plain:
// nothing is drawn or heard; each keeps the state the scripts set and read (playing, lengths,
// parameters, field of view), and the host can give an Animator the events its clips would carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color fogColor;
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static int GetQualityLevel() => s_Level;
    }

    public static class SystemInfo
    {
        /// <summary>The device's graphics memory in MB; a host or test may set it as another device would report.</summary>
        public static int graphicsMemorySize = 1024;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float[] layerCullDistances = new float[32];

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.Live<Camera>().Find(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Rect GetScreenRect() => pixelInset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;
        public void Play() => isPlaying = true;
        /// <summary>
        /// Emit has an empty body here, so no particles are made and isPlaying is left as it was,
        /// unlike Unity, which emits the given number of particles at once.
        /// </summary>
        public void Emit(int count) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Plays for its clip's length (looping if set), in real time as audio does.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] public float time;
        [NonSerialized] bool m_Playing;

        public bool isPlaying => m_Playing;
        public void Play() { m_Playing = clip; if (time >= (clip ? clip.length : 0)) time = 0; }
        public void Stop() { m_Playing = false; time = 0; }
        /// <summary>
        /// PlayOneShot does nothing in this stub, unlike Unity, which plays the given clip once on
        /// this source without replacing clip or stopping what is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }

        internal override void OnFrame(float dt)
        {
            if (!m_Playing) return;
            time += Time.unscaledDeltaTime * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop) time %= Math.Max(clip.length, 1e-3f); else Stop();
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float length => clip.length;
        public float normalizedTime { get => clip.length > 0 ? time / clip.length : 0; set => time = value * clip.length; }
    }

    /// <summary>Holds clips by name; a played clip runs for its length over its speed, then rewinds.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> m_States;
        [NonSerialized] AnimationState m_Playing;

        /// <summary>
        /// newName is ignored here, and the indexer later finds the clip only by its own name,
        /// unlike Unity, which registers the clip under newName.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName) { clips.Add(clip); }

        public AnimationState this[string name]
        {
            get
            {
                m_States ??= new Dictionary<string, AnimationState>();
                if (!m_States.TryGetValue(name, out var state))
                {
                    var clip = clips.Find(c => c.name == name);
                    if (clip == null) return null;
                    m_States[name] = state = new AnimationState { clip = clip };
                }
                return state;
            }
        }

        public bool isPlaying => m_Playing != null;

        public bool Play(string name)
        {
            var state = this[name];
            if (state == null) return false;
            if (state.time >= state.length) state.time = 0;
            m_Playing = state;
            return true;
        }

        public void Stop()
        {
            if (m_States != null) foreach (var s in m_States.Values) s.time = 0;
            m_Playing = null;
        }

        internal override void OnFrame(float dt)
        {
            if (m_Playing == null) return;
            m_Playing.time += dt * m_Playing.speed;
            if (m_Playing.time >= m_Playing.length) { m_Playing.time = 0; m_Playing = null; }
        }
    }

    /// <summary>
    /// Keeps its parameters. An event, as a clip carries it, calls a method by SendMessage every
    /// so many seconds while an integer parameter has a value.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public List<AnimatorEvent> events = new List<AnimatorEvent>();
        [NonSerialized] Dictionary<string, object> m_Parameters;
        [NonSerialized] Dictionary<AnimatorEvent, float> m_EventTimes;

        Dictionary<string, object> Parameters => m_Parameters ??= new Dictionary<string, object>();

        public void SetInteger(string name, int value) => Parameters[name] = value;
        public void SetBool(string name, bool value) => Parameters[name] = value;
        public void SetFloat(string name, float value) => Parameters[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            Parameters[name] = dampTime > 0 ? current + (value - current) * Mathf.Clamp01(deltaTime / dampTime) : value;
        }
        public int GetInteger(string name) => Parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => Parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        internal override void OnFrame(float dt)
        {
            m_EventTimes ??= new Dictionary<AnimatorEvent, float>();
            foreach (var e in events)
            {
                if (GetInteger(e.parameter) != e.value) { m_EventTimes[e] = 0; continue; }
                m_EventTimes.TryGetValue(e, out float t);
                t += dt * speed;
                if (t >= e.interval) { t -= e.interval; SendMessage(e.method, SendMessageOptions.DontRequireReceiver); }
                m_EventTimes[e] = t;
            }
        }
    }

    [Serializable]
    public class AnimatorEvent
    {
        public string parameter;
        public int value;
        public float interval;
        public string method;
    }
}
