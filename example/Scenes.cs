// The example's part of the host: builds each scene's objects with the fields that the editor would
// set, as the scene files would. Art is a blank placeholder: named clips of 3 s, named sprites and
// three plain colours.
using System;
using System.Collections.Generic;
using System.Reflection;
using soltenor.Scene.Classic;
using soltenor.Scene.Crazy;
using soltenor.Scene.Credit;
using soltenor.Scene.Test;
using soltenor.Scene.Title;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace soltenor.Example
{
    /// <summary>
    /// Each builder registered here runs from Engine.RunFrames when a scene load is pending, after
    /// the previous scene's root objects have been removed, so it rebuilds every object of its
    /// scene from nothing; only the prefab holder is marked DontDestroyOnLoad here and outlives a
    /// load.
    /// </summary>
    public static class Scenes
    {
        public const int SCENE_TEST = 4;

        // what clicking an object does in its scene, called with the click's argument.
        public static readonly Dictionary<GameObject, Action<string>> Clicks = new Dictionary<GameObject, Action<string>>();

        private static GameObject mPrefabs;         // inactive holder of the prefabs, kept across scenes.

        public static void Register()
        {
            // Program.Start calls Register each time, so click bindings left from earlier objects
            // are dropped first; AddScene stores by index, so registering again leaves one builder
            // per index.
            Clicks.Clear();
            Engine.AddScene(DataIndex.SCENE_TITLE, Title);
            Engine.AddScene(DataIndex.SCENE_CREDIT, () => Make("CreditGameManager").AddComponent<CreditGameManager>());
            Engine.AddScene(DataIndex.SCENE_CLASSIC, () => Match<ClassicGameManager>(false));
            Engine.AddScene(DataIndex.SCENE_CRAZY, Crazy);
            Engine.AddScene(SCENE_TEST, () =>
            {
                // The test scene makes GameData and MusicManager itself before its match, as Title
                // does before its menu.
                Settings();
                Match<TestGameManager>(true);
            });
        }

        // GameData and MusicManager, which the title keeps for the other scenes.
        private static void Settings()
        {
            // GameData is made first, so it already exists when MusicManager is added and woken on
            // the next line.
            Make("GameData").AddComponent<GameData>();
            MusicManager music = Make("MusicManager").AddComponent<MusicManager>();
            // Each public AudioClip field of MusicManager gets a 3 s clip named after that field.
            Fill(music, name => new AudioClip(name, 3f));
            // The audio prefab sits under the inactive holder, so adding Audio here wakes nothing;
            // Awake runs on each Instantiate copy, which already carries the AudioSource added
            // before it.
            music.PrefabAudio = Prefab("PrefabAudio", "Audios");
            music.PrefabAudio.AddComponent<AudioSource>();
            music.PrefabAudio.AddComponent<Audio>();
        }

        private static void Title()
        {
            Settings();
            // AddComponent has already run TitleEventManager's Awake when the fields below are
            // assigned; they are in place by its Start, which the next frame runs.
            TitleEventManager events = Make("TitleEventManager").AddComponent<TitleEventManager>();
            events.OptionPanel = Make("OptionPanel");
            // As children of OptionPanel, these fields and the controls below are found by
            // Program's set and click commands only while the panel is active.
            events.PlayerLeft = Make("NameLeft", events.OptionPanel).AddComponent<InputField>();
            events.PlayerRight = Make("NameRight", events.OptionPanel).AddComponent<InputField>();
            events.MusicClip = new AudioClip("MusicPreview", 3f);
            events.SoundClip = new AudioClip("SoundPreview", 3f);
            // pointer down (1) on a slider previews it, up (0) stops it.
            events.MusicSlider = Make("MusicSlider", events.OptionPanel, down => events.PlayMusic(down == "1")).AddComponent<Slider>();
            events.SoundSlider = Make("SoundSlider", events.OptionPanel, down => events.PlaySound(down == "1")).AddComponent<Slider>();
            Make("Submit", events.OptionPanel, _ => events.SubmitOptions());
            Make("Default", events.OptionPanel, _ => events.DefaultOptions());
            Make("Close", events.OptionPanel, _ => events.CloseOptions());
            // MenuButton adds the Button and EventTrigger that Program.Click checks, so a menu
            // button does nothing while it is not interactable or its trigger is disabled.
            MenuButton("Classic", _ => events.LoadScene(DataIndex.SCENE_CLASSIC));
            MenuButton("Crazy", _ => events.LoadScene(DataIndex.SCENE_CRAZY));
            MenuButton("Credits", _ => events.LoadScene(DataIndex.SCENE_CREDIT));
            MenuButton("Options", _ => events.OpenOptions());
        }

        private static void Crazy()
        {
            // Match runs first, so the game manager and block manager exist before
            // CrazyEventManager is added and woken.
            Match<CrazyGameManager>(true);
            CrazyEventManager events = Make("CrazyEventManager").AddComponent<CrazyEventManager>();
            events.HelpWindow = Make("HelpWindow");
            Make("Start", events.HelpWindow, _ => events.StartGame());
            Make("PictureDeath", events.HelpWindow, _ => events.PlaySound(DataIndex.SOUND_UPGRADE_DEATH));
            Make("PictureSlow", events.HelpWindow, _ => events.PlaySound(DataIndex.SOUND_UPGRADE_SLOW));
            Make("PictureFast", events.HelpWindow, _ => events.PlaySound(DataIndex.SOUND_UPGRADE_FAST));
            Make("PictureRandom", events.HelpWindow, _ => events.PlaySound(DataIndex.SOUND_NONE));
        }

        // a match: walls, texts, notify window, the block manager where there are blocks, then the
        // game manager with its prefabs.
        private static void Match<T>(bool blocks) where T : GameManager, new()
        {
            // Only the side walls, at x = -10 and 10, carry ScoreDetection; the top and bottom
            // walls at y = 5 and -5 have just a collider. The paddles at x = -8 and 8 sit inside
            // them.
            Wall("WallLeft", -10, 0).AddComponent<ScoreDetection>();
            Wall("WallRight", 10, 0).AddComponent<ScoreDetection>();
            Wall("WallTop", 0, 5);
            Wall("WallBottom", 0, -5);

            // the notify window is hidden, so these names find the texts here and not its own Title.
            foreach (string text in new[] { "Title", "NameLeft", "NameRight", "ScoreLeft", "ScoreRight" })
            {
                Make(text).AddComponent<Text>();
            }
            GameObject notify = Make("NotifyWindow");
            Make("Title", notify).AddComponent<Text>();
            Make("Text", notify).AddComponent<Text>();
            // NotifyWindow is added after its Title and Text children exist and before the window
            // is hidden; Wake skips inactive objects, so hiding it first would put off its Awake
            // until it is shown.
            notify.AddComponent<NotifyWindow>();
            // This must come before the Fill below, so that GameObject.Find skips the window's own
            // Title.
            notify.SetActive(false);

            if (blocks)
            {
                // Blocks are built before the game manager, so BlockManager already exists when
                // the manager is added and woken.
                Blocks();
            }

            T manager = Make("GameManager").AddComponent<T>();
            manager.NotifyWindow = notify;
            // Each public Text field of the manager is found by its own name among active objects,
            // for example ScoreLeft; a field with no active object of that name makes Find return
            // null, and GetComponent then throws.
            Fill(manager, name => GameObject.Find(name).GetComponent<Text>());
            manager.PrefabsBall = Prefab("Ball");
            // Nothing simulates physics, so the ball's contacts come only from Program's collide
            // and enter commands.
            manager.PrefabsBall.AddComponent<Rigidbody>().isKinematic = true;
            manager.PrefabsBall.AddComponent<Collider>().bounds.size = new Vector3(0.5f, 0.5f, 0.5f);
            manager.PrefabsBall.AddComponent<Ball>();
            manager.PrefabsPlayerLeft = Paddle("PlayerLeft", -8);
            manager.PrefabsPlayerRight = Paddle("PlayerRight", 8);
        }

        private static void Blocks()
        {
            BlockManager manager = Make("BlockManager").AddComponent<BlockManager>();
            manager.PrefabsBlock = Block("Block");
            manager.PrefabsSphere = Block("Sphere");
            manager.PrefabsUpgrade = Prefab("Upgrade", "Upgrades");
            manager.PrefabsUpgrade.AddComponent<SpriteRenderer>();
            manager.PrefabsUpgrade.AddComponent<Collider>();
            manager.PrefabsUpgrade.AddComponent<Upgrade>();
            // Each public Sprite field of BlockManager gets a blank sprite named after that field.
            Fill(manager, name => new Sprite { name = name });

            GameObject points = Make("RespawnPoints");
            for (int i = 0; i < 6; i++)
            {
                GameObject point = Make("Respawn" + i, points);
                // The Respawn tag lets FindGameObjectsWithTag collect these points while they are
                // active.
                point.tag = "Respawn";
                // Integer division pairs the points: i = 0, 1 give y = 2; i = 2, 3 give y = 0; i =
                // 4, 5 give y = -2. Even i goes to x = -3 and odd i to x = 3, so the six points
                // form two columns of three.
                point.transform.position = new Vector3(i % 2 == 0 ? -3 : 3, 2 - i / 2 * 2, 0);
            }
        }

        private static GameObject Block(string name)
        {
            GameObject prefab = Prefab(name, "Blocks");
            prefab.AddComponent<Renderer>();
            prefab.AddComponent<Collider>().bounds.size = new Vector3(1, 1, 1);
            Block block = prefab.AddComponent<Block>();
            // Low health is red, middle yellow and high green.
            block.LowHealth = new Material(new Color(1, 0, 0));
            block.MiddleHealth = new Material(new Color(1, 1, 0));
            block.HighHealth = new Material(new Color(0, 1, 0));
            return prefab;
        }

        // a paddle at x, its spawn point there, a collider 2 high and a first child where the ball waits.
        private static GameObject Paddle(string name, float x)
        {
            GameObject paddle = Prefab(name);
            paddle.transform.position = new Vector3(x, 0, 0);
            // This runs before any component is added, so BallPoint is child 0. With x = -8 it
            // lands at -8 - (-1 × 0.6) = -7.4, and with x = 8 at 7.4, so it is always 0.6 toward
            // the centre.
            Make("BallPoint", paddle).transform.position = new Vector3(x - Math.Sign(x) * 0.6f, 0, 0);
            paddle.AddComponent<Collider>().bounds.size = new Vector3(0.5f, 2, 0.5f);
            Player player = paddle.AddComponent<Player>();
            // The spawn point is a root scene object, not part of the prefab, so it stays active
            // and findable and goes with the scene; Instantiate's memberwise copy of Player keeps
            // the same reference.
            player.SpawnPoint = Make(name + "Spawn");
            player.SpawnPoint.transform.position = new Vector3(x, 0, 0);
            return paddle;
        }

        private static GameObject Wall(string name, float x, float y)
        {
            GameObject wall = Make(name);
            wall.transform.position = new Vector3(x, y, 0);
            wall.AddComponent<Collider>();
            return wall;
        }

        private static void MenuButton(string name, Action<string> click)
        {
            GameObject button = Make(name, null, click);
            // The UiButtons tag puts the four menu buttons, and not the option panel's controls,
            // in a FindGameObjectsWithTag result.
            button.tag = "UiButtons";
            button.AddComponent<Button>();
            button.AddComponent<EventTrigger>();
        }

        private static GameObject Make(string name, GameObject parent = null, Action<string> click = null)
        {
            GameObject made = new GameObject(name);
            // The condition uses Object's conversion to bool, so a null or destroyed parent makes
            // a root object; SetParent also wakes the new object, which has no behaviours yet.
            made.transform.SetParent(parent ? parent.transform : null);
            if (click != null)
            {
                // Bindings are per object, not per name; Program finds the object by name first,
                // so with two active objects of one name the first made wins.
                Clicks[made] = click;
            }
            return made;
        }

        // a prefab: an object under the inactive holder, so it never runs and is never found.
        private static GameObject Prefab(string name, string tag = "Untagged")
        {
            // This holds when the holder was never made or has been destroyed, for example by
            // Engine.Reset, which removes kept objects too.
            if (!mPrefabs)
            {
                mPrefabs = new GameObject("Prefabs");
                mPrefabs.SetActive(false);
                // Scene loads remove only root objects that lack this mark.
                GameObject.DontDestroyOnLoad(mPrefabs);
            }
            // Only the holder is inactive; Instantiate copies the prefab's own active flag with no
            // parent, so the clone comes out active and is woken at once.
            GameObject prefab = Make(name, mPrefabs);
            prefab.tag = tag;
            return prefab;
        }

        // sets each public field of type F of the target to what make gives for the field's name.
        private static void Fill<F>(object target, Func<string, F> make)
        {
            // GetFields with no flags gives the public fields, inherited ones included; the match
            // on the type is exact, so a field of a base or derived type is left unset.
            foreach (FieldInfo field in target.GetType().GetFields())
            {
                if (field.FieldType == typeof(F))
                {
                    field.SetValue(target, make(field.Name));
                }
            }
        }
    }
}
