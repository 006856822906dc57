// Stand-in for the engine: materials, renderers and audio. Nothing is drawn or heard; placeholders
// keep their names, and a clip plays for its length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] slots = new Material[1];

        public Material material { get { return slots[0]; } set { slots[0] = value; } }
        // The getter returns a copy of the array.
        public Material[] materials { get { return (Material[])slots.Clone(); } set { slots = (Material[])value.Clone(); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting;
    }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // A clip plays for its length over the pitch, in real time; switching the source or its object
    // off stops it.
    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool loop;
        double playingUntil = -1;

        public bool isPlaying { get { return Engine.unscaledTime < playingUntil; } }
        public void PlayOneShot(AudioClip clip) { playingUntil = Engine.unscaledTime + clip.length / pitch; }
        void OnDisable() { playingUntil = -1; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Host side: the floats set so far.
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }
    }
}
