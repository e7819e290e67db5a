// Stand-in for the Unity engine (UnityEngine): asset types (TextAsset, Texture2D, Sprite, Material, AudioClip) and AudioSource, without a sound device; no Unity here, it acts as Unity documents for what the game calls.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : string.Empty };
        }
    }

    public class Material : Object
    {
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    // Playing only changes state: a non-looping clip plays for its length (real time, faster at higher pitch).
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        double m_StartedAt;

        [field: SerializeField]
        public AudioClip clip { get; set; }

        [field: SerializeField]
        public float pitch { get; set; } = 1;

        [field: SerializeField]
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || (Time.s_UnscaledTime - m_StartedAt) * Math.Abs(pitch) < clip.length); }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartedAt = Time.s_UnscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
