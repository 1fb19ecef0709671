// Stand-in for the Unity engine's output components, as plain holders that draw and sound nothing:
// Renderer/Material, Camera, Texture2D, GUITexture, AudioSource/AudioClip/AudioListener, ParticleSystem.
// What the game reads back (material offsets, a source's play state, emission) is what it set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
        internal Renderer m_owner;

        public Material()
        {
        }

        public Material(Material source)
        {
            m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
            m_scales = new Dictionary<string, Vector2>(source.m_scales);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
    }

    public class Renderer : Component
    {
        Material m_material;

        /// <summary>The renderer's own material: made on first use, and copied the first time a clone reads the one it was cloned with.</summary>
        public Material material
        {
            get
            {
                if (m_material == null || m_material.m_owner != this)
                {
                    m_material = m_material == null ? new Material() : new Material(m_material);
                    m_material.m_owner = this;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_material.m_owner = this;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { m_pixels[y * width + x] = color; }
        /// <summary>
        /// Apply does nothing here, while Unity uploads the pixels set since the last call to the
        /// graphics card; the pixels are only kept in an array.
        /// </summary>
        public void Apply() { }
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Rect pixelInset { get; set; }
        public Color color { get; set; }
        public Texture texture { get; set; }
    }

    /// <summary>The screen-space camera; main is the first enabled one tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        float m_fieldOfView = 60f;

        public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }

        public static Camera main { get { return Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.tag == "MainCamera"); } }

        /// <summary>Perspective unprojection: screen x, y in pixels, z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(m_fieldOfView * Mathf.Deg2Rad * 0.5f);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            // The length is lengthSamples divided by frequency, as in Unity, but no sample data is
            // kept and channels, _3D and stream are ignored.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>Keeps clip, volume and play state; a clip that is not looped stops playing after its length in real time.</summary>
    public class AudioSource : Behaviour
    {
        enum State { Stopped, Playing, Paused }

        State m_state;
        double m_startedAt, m_playedBefore;
        float m_volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

        float Elapsed { get { return (float)(m_playedBefore + (m_state == State.Playing ? Runtime.s_realTime - m_startedAt : 0)); } }
        public float time { get { return Elapsed; } }

        public bool isPlaying
        {
            get { return m_state == State.Playing && clip != null && (loop || Elapsed < clip.length); }
        }

        public void Play()
        {
            m_state = State.Playing;
            m_playedBefore = 0;
            m_startedAt = Runtime.s_realTime;
        }

        public void Stop() { m_state = State.Stopped; }

        public void Pause()
        {
            if (m_state == State.Playing)
            {
                m_playedBefore = Elapsed;
                m_state = State.Paused;
            }
        }

        public void UnPause()
        {
            if (m_state == State.Paused)
            {
                m_startedAt = Runtime.s_realTime;
                m_state = State.Playing;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; }

        /// <summary>
        /// Play and Stop only set the flag here, while Unity also starts or stops simulating and
        /// emitting the particles.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
