// Stand-in for the Unity player itself: the hook that the console host and the tests drive (engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static IList<GameObject> Roots => World.roots.AsReadOnly();
        public static IList<string> BuildScenes { get; set; } = new List<string>();

        public static void Frame(float deltaTime = 1f / 30f) => World.Frame(deltaTime);

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = (int)System.Math.Ceiling(seconds / (double)deltaTime - 1e-6);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        public static void Reset()
        {
            World.Reset();
            Builder.ClearPrefabs();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
        }

        public static void PressKey(KeyCode key) => Input.Press(key);

        // Where the touch (or mouse) is on the screen, in pixels from the bottom left.
        public static void MovePointer(Vector3 screenPosition) => Input.mousePosition = screenPosition;

        public static void ApplicationPause(bool paused) => World.Broadcast("OnApplicationPause", paused);

        public static GameObject Build(string name) => Builder.Build(name, false);
    }
}
