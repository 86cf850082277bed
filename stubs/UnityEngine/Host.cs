// Stand-in for the Unity engine, host-facing part: what the engine's player does with it (run a
// frame, feed the keyboard, mouse and axes, make placeholder assets, register prefabs and the
// scene builder). Nothing in the game's scripts calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> SceneBuilder = delegate { };
        public static event Action<AudioSource> SoundStarted;
        public static event Action<VideoPlayer> VideoStarted;

        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static string SceneName { get; internal set; }
        public static bool QuitRequested { get; internal set; }

        internal static void OnSoundStarted(AudioSource Source) => SoundStarted?.Invoke(Source);
        internal static void OnVideoStarted(VideoPlayer Player) => VideoStarted?.Invoke(Player);

        public static void LoadScene(string name) => SceneManagement.SceneManager.LoadScene(name);

        // One frame of the given length; keys and buttons pressed before it count as pressed in it.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Engine.RunFrame();
            Input.Pressed.Clear();
            Input.MousePressed.Clear();
        }

        public static void KeyDown(KeyCode key)
        {
            if (Input.Held.Add(key)) Input.Pressed.Add(key);
        }

        public static void KeyUp(KeyCode key) => Input.Held.Remove(key);

        public static void MouseButtonDown(int button)
        {
            Input.mousePresent = true;
            Input.MousePressed.Add(button);
        }

        public static void MoveMouse(Vector2 position)
        {
            Input.mousePresent = true;
            Input.mousePosition = position;
        }

        public static void SetAxis(string name, float value) => Input.Axes[name] = value;

        public static void TypeText(string text)
        {
            foreach (char c in text) Event.Queue.Enqueue(new Event { rawType = EventType.KeyDown, type = EventType.KeyDown, character = c });
        }

        public static void SetDisplayModes(params Resolution[] modes) => Screen.resolutions = modes;

        public static IEnumerable<GameObject> SceneObjects => Engine.SceneObjects();

        public static IEnumerable<UnityAction> Listeners(UnityEvent unityEvent) => unityEvent.Calls;

        public static GameObject NewPrefab(string name) => new GameObject(name) { IsAsset = true };

        public static void RegisterPrefab(string path, GameObject prefab) => Resources.Prefabs[path] = prefab;

        public static void AddBehaviour(Animator animator, StateMachineBehaviour behaviour) => animator.Behaviours.Add(behaviour);

        public static AudioClip NewAudioClip(string name, float length) => new AudioClip { name = name, length = length };

        public static VideoClip NewVideoClip(string name, double length) => new VideoClip { name = name, length = length };

        public static AudioMixer NewAudioMixer(params string[] exposedParameters)
        {
            var Mixer = new AudioMixer();
            foreach (string Parameter in exposedParameters) Mixer.Parameters[Parameter] = 0;
            return Mixer;
        }
    }
}
