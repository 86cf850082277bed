// Stand-in for the Unity engine: cameras, canvases, assets, animators, audio, video and the 2D
// ray test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// A disabled Camera still counts here, because only the tagged object's activity is
        /// checked, while Unity's main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class Texture : Object { }

    public class Cubemap : Texture { }

    public class Sprite : Object { }

    public class Font : Object { }

    // The renderer is not here: a material only keeps the values set on it.
    public class Material : Object
    {
        private readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => Floats[name] = value;

        public float GetFloat(string name) => Floats.TryGetValue(name, out float Value) ? Value : 0;
    }

    public class ReflectionProbe : Behaviour
    {
        public Texture customBakedTexture;
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Every state lasts StateLength seconds; then it exits and the behaviours are told.
    public class Animator : Behaviour
    {
        internal const float StateLength = 0.25f;
        internal readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();

        private AnimatorStateInfo State;
        private float StateTime = -1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int Hash = (int)2166136261;
                foreach (char c in name) Hash = (Hash ^ c) * 16777619;
                return Hash;
            }
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => Behaviours.OfType<T>().ToArray();

        public void Play(int stateNameHash)
        {
            if (StateTime >= 0) ExitState();
            State = new AnimatorStateInfo { shortNameHash = stateNameHash };
            StateTime = 0;
            // Behaviours are always told layer 0 here, while Unity passes the index of the layer
            // the state is on.
            foreach (StateMachineBehaviour B in Behaviours.ToArray()) B.OnStateEnter(this, State, 0);
        }

        private void Update()
        {
            if (StateTime < 0) return;
            StateTime += Time.deltaTime;
            foreach (StateMachineBehaviour B in Behaviours.ToArray()) B.OnStateUpdate(this, State, 0);
            if (StateTime >= StateLength) ExitState();
        }

        private void ExitState()
        {
            StateTime = -1;
            foreach (StateMachineBehaviour B in Behaviours.ToArray()) B.OnStateExit(this, State, 0);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // A source that does not loop stops once its clip's length has played.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float panStereo;
        public bool loop;

        private float PlayedTime;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            PlayedTime = 0;
            isPlaying = true;
            EngineHost.OnSoundStarted(this);
        }

        public void Stop() => isPlaying = false;

        /// <summary>
        /// Pause does the same as Stop here, so a later Play starts the clip over, while Unity
        /// keeps the playback position for UnPause.
        /// </summary>
        public void Pause() => isPlaying = false;

        private void Update()
        {
            if (!isPlaying || loop) return;
            PlayedTime += Time.deltaTime;
            if (PlayedTime >= clip.length) isPlaying = false;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        // The polygon's points are placed at the object's position.
        internal bool Contains(Vector2 Point)
        {
            Vector2 Offset = transform.position;
            bool Inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 A = points[i] + Offset, B = points[j] + Offset;
                if ((A.y > Point.y) != (B.y > Point.y) && Point.x < (B.x - A.x) * (Point.y - A.y) / (B.y - A.y) + A.x) Inside = !Inside;
            }
            return Inside;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only polygon colliders are tested, and only at the ray's origin point with its direction
        /// ignored, while Unity tests every kind of 2D collider along the ray.
        /// </summary>
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results)
        {
            int Count = 0;
            foreach (PolygonCollider2D Collider in Engine.SceneObjects().SelectMany(g => g.Components).OfType<PolygonCollider2D>())
            {
                if (Count < results.Length && Collider.isActiveAndEnabled && Collider.Contains(ray.origin))
                    results[Count++] = new RaycastHit2D { collider = Collider };
            }
            return Count;
        }
    }
}

namespace UnityEngine.Audio
{
    // Only the parameters the mixer exposes can be read and set.
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value) => Parameters.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            if (!Parameters.ContainsKey(name)) return false;
            Parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    // Raises loopPointReached when the clip's length has played.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip;

        private readonly Dictionary<ushort, AudioSource> AudioTargets = new Dictionary<ushort, AudioSource>();
        private double PlayedTime = -1;

        /// <summary>
        /// The source is only stored and no audio reaches it, unlike Unity, which routes the track
        /// to it when the player outputs to an audio source.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => AudioTargets[trackIndex] = source;

        public void Play()
        {
            PlayedTime = 0;
            EngineHost.OnVideoStarted(this);
        }

        private void Update()
        {
            if (PlayedTime < 0) return;
            PlayedTime += Time.deltaTime;
            if (PlayedTime < clip.length) return;
            PlayedTime = -1;
            loopPointReached?.Invoke(this);
        }
    }
}
