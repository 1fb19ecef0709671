// Stand-in for the Unity engine's animation (UnityEngine.Animator, AnimatorStateInfo, Animation,
// AnimationState, AnimationClip). No state machine runs and nothing is blended: the host sets each
// layer's state with Animator.Play or CrossFade, the state's time runs on with the game's time, and
// the parameters the scripts set are kept and read back. The first state played on the base layer is
// the default one: as in Unity 4, an animator switched off goes back to it, with its parameters cleared.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    public struct AnimatorStateInfo
    {
        internal int m_nameHash;
        internal float m_normalizedTime;
        internal float m_length;

        public int nameHash { get { return m_nameHash; } }
        public float normalizedTime { get { return m_normalizedTime; } }
    }

    public class Animator : Behaviour
    {
        /// <summary>Seconds a state takes to play once.</summary>
        const float StateLength = 1f;

        class Layer
        {
            internal int m_current, m_next;
            internal float m_time, m_nextTime, m_fade, m_fadeDuration;
            internal float m_weight;
        }

        List<Layer> m_layers = new List<Layer> { new Layer { m_weight = 1f } };
        int m_defaultState;
        Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<AvatarIKGoal, Vector3> m_ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        Dictionary<AvatarIKGoal, float> m_ikWeights = new Dictionary<AvatarIKGoal, float>();

        public float speed { get; set; }
        public int layerCount { get { return m_layers.Count; } }

        public Animator()
        {
            speed = 1f;
        }

        /// <summary>CRC-32 of the name: the same number for the same string in every run.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; ++k)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        static int StateHash(string stateName, int layer)
        {
            return StringToHash(stateName.Contains(".") ? stateName : (layer == 0 ? "Base Layer." : "Layer " + layer + ".") + stateName);
        }

        Layer GetLayer(int layer)
        {
            while (m_layers.Count <= layer)
            {
                m_layers.Add(new Layer());
            }
            return m_layers[Math.Max(0, layer)];
        }

        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { float v; return m_floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).m_weight = weight; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { m_ikPositions[goal] = goalPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; return m_ikPositions.TryGetValue(goal, out v) ? v : Vector3.zero; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { m_ikWeights[goal] = value; }

        public bool IsInTransition(int layerIndex) { return GetLayer(layerIndex).m_next != 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = GetLayer(layerIndex);
            return new AnimatorStateInfo { m_nameHash = l.m_current, m_normalizedTime = l.m_time / StateLength, m_length = StateLength };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            Layer l = GetLayer(layerIndex);
            return l.m_next == 0 ? new AnimatorStateInfo() : new AnimatorStateInfo { m_nameHash = l.m_next, m_normalizedTime = l.m_nextTime / StateLength, m_length = StateLength };
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        /// <summary>Switches the layer (0 when -1) to the state at once, at the normalised time given (else its start).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Layer l = GetLayer(Math.Max(0, layer));
            l.m_current = StateHash(stateName, Math.Max(0, layer));
            l.m_time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
            l.m_next = 0;
            if (m_defaultState == 0 && layer <= 0)
            {
                m_defaultState = l.m_current;
            }
        }

        void OnDisable()
        {
            m_layers = new List<Layer> { new Layer { m_weight = 1f, m_current = m_defaultState } };
            m_bools.Clear();
            m_floats.Clear();
        }

        public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }

        /// <summary>Starts a transition: the state is the next one, and becomes the current one once the duration (in seconds) has passed.</summary>
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            Layer l = GetLayer(Math.Max(0, layer));
            l.m_next = StateHash(stateName, Math.Max(0, layer));
            l.m_nextTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
            l.m_fade = 0f;
            l.m_fadeDuration = Math.Max(0f, transitionDuration);
        }

        void Advance(float dt)
        {
            dt *= speed;
            foreach (Layer l in m_layers)
            {
                l.m_time += dt;
                if (l.m_next != 0)
                {
                    l.m_nextTime += dt;
                    l.m_fade += dt;
                    if (l.m_fade >= l.m_fadeDuration)
                    {
                        l.m_current = l.m_next;
                        l.m_time = l.m_nextTime;
                        l.m_next = 0;
                    }
                }
            }
        }

        /// <summary>After Update: every playing animator moves on, then its object's scripts get OnAnimatorMove and OnAnimatorIK for the base layer.</summary>
        internal static void UpdateAll(float dt)
        {
            foreach (GameObject go in Runtime.s_objects.ToArray())
            {
                if (go.m_isAsset || go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Animator animator = go.GetComponent<Animator>();
                if (animator == null || !animator.enabled)
                {
                    continue;
                }
                animator.Advance(dt);
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_started && Runtime.StillRunnable(mb))
                    {
                        Messages.Invoke(mb, "OnAnimatorMove", null, false);
                        Messages.Invoke(mb, "OnAnimatorIK", 0, true);
                    }
                }
            }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float normalizedTime { get; set; }
    }

    /// <summary>Legacy animation: named states holding their time; Sample shows the pose, which nothing here draws.</summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get { AnimationState state; return m_states.TryGetValue(name, out state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_states[newName] = new AnimationState { name = newName, clip = clip };
        }

        public void Sample()
        {
        }
    }
}
