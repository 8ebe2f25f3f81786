// The example host: does the engine's part that the player and the scene files would do. It loads
// a scene by build index (0, the title, unless one is given), then runs one typed command a line
// until the input ends or the game quits. The commands are listed in README.md.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace soltenor.Example
{
    public static class Program
    {
        public const float Step = 0.02f;

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : DataIndex.SCENE_TITLE);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        // the first frame loads the scene, the second starts it.
        public static void Start(int scene)
        {
            Scenes.Register();
            SceneManager.LoadScene(scene);
            Engine.RunFrames(2, Step);
        }

        public static void Execute(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string Word(int i) => i < words.Length ? words[i] : null;
            GameObject Find(int i) => GameObject.Find(Word(i) ?? "") ?? throw new ArgumentException("no active object " + Word(i));
            try
            {
                switch (Word(0))
                {
                    case "frames": Engine.RunFrames(int.Parse(Word(1)), Step); break;
                    case "axis": Engine.SetAxis(Word(1), float.Parse(Word(2), CultureInfo.InvariantCulture)); break;
                    case "button": Engine.SetButton(Word(1), Word(2) == "1"); break;
                    case "click": Click(Find(1), Word(2)); break;
                    case "set": Set(Find(1), Word(2) ?? ""); break;
                    case "collide": Engine.Collide(Find(1), Find(2)); break;
                    case "enter": Engine.Enter(Find(1), Find(2)); break;
                    default: throw new ArgumentException("unknown command " + Word(0));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        // nothing when the object's button is not interactable or its trigger is disabled.
        private static void Click(GameObject target, string arg)
        {
            if (!Scenes.Clicks.TryGetValue(target, out Action<string> click))
            {
                throw new ArgumentException(target.name + " does nothing when clicked");
            }
            Button button = target.GetComponent<Button>();
            EventTrigger trigger = target.GetComponent<EventTrigger>();
            if ((button != null && !button.interactable) || (trigger != null && !trigger.enabled))
            {
                return;
            }
            click(arg);
        }

        private static void Set(GameObject target, string value)
        {
            InputField field = target.GetComponent<InputField>();
            Slider slider = target.GetComponent<Slider>();
            if (field != null)
            {
                field.text = value;
            }
            else if (slider != null)
            {
                slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException(target.name + " takes no value");
            }
        }
    }
}
