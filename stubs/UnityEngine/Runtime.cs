// Stand-in for the Unity engine (not the engine's code): time, input, log and application calls of
// the game's scripts. There is no device: input is what the host holds, a screenshot is a blank
// 1x1 PNG, and Quit only stops the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> mAxes = new Dictionary<string, float>();
        internal static readonly HashSet<string> mButtons = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            return mAxes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            return mButtons.Contains(buttonName);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        private const string BlankPng =
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg==";

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String(BlankPng));
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
