// Stand-in for the Unity engine (not the engine's code): the UI, event and scene calls of the game's
// scripts. Nothing is drawn: a text, field or slider prints "object: value" when it is set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string mText;

        public string text
        {
            get { return mText; }
            set { Console.WriteLine(name + ": " + (mText = value)); }
        }
    }

    public class InputField : Text
    {
    }

    public class Slider : Component
    {
        private float mValue;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return mValue; }
            set
            {
                bool changed = value != mValue;
                mValue = value;
                Console.WriteLine(FormattableString.Invariant($"{name}: {value}"));
                if (changed) { onValueChanged.mListeners.ForEach(listener => listener(value)); }
            }
        }

        public class SliderEvent
        {
            internal readonly List<Action<float>> mListeners = new List<Action<float>>();

            public void AddListener(Action<float> call)
            {
                mListeners.Add(call);
            }
        }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // at the end of the frame: the objects not kept are destroyed and the scene is built.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.mPendingScene = sceneBuildIndex;
        }
    }
}
