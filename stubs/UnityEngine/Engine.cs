// Stand-in for the Unity engine (not the engine's code): the frame loop, and the host's way in
// (scenes by build index, input, contacts, a fresh start). Nothing is rendered and no physics is
// simulated: the host delivers the contacts.
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> mObjects = new List<GameObject>();
        internal static readonly List<Object> mDestroys = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> mInvokes =
            new List<(MonoBehaviour, string, double)>();
        internal static readonly Dictionary<int, Action> mScenes = new Dictionary<int, Action>();
        internal static double mTime;
        internal static int mPendingScene = -1;

        // true once Application.Quit was called: RunFrames runs no more frames.
        public static bool QuitRequested { get; internal set; }

        public static void AddScene(int buildIndex, Action build)
        {
            mScenes[buildIndex] = build;
        }

        // destroys everything and forgets scenes, input, invokes and time.
        public static void Reset()
        {
            foreach (GameObject g in mObjects.ToList())
            {
                Remove(g);
            }
            mDestroys.Clear();
            mInvokes.Clear();
            mScenes.Clear();
            Input.mAxes.Clear();
            Input.mButtons.Clear();
            mTime = 0;
            mPendingScene = -1;
            QuitRequested = false;
        }

        public static void SetAxis(string name, float value)
        {
            Input.mAxes[name] = value;
        }

        public static void SetButton(string name, bool down)
        {
            if (down) { Input.mButtons.Add(name); } else { Input.mButtons.Remove(name); }
        }

        // a physics contact: OnCollisionEnter to each object, with the other's collider.
        public static void Collide(GameObject a, GameObject b)
        {
            Message(a, "OnCollisionEnter", new Collision(b.GetComponent<Collider>()));
            Message(b, "OnCollisionEnter", new Collision(a.GetComponent<Collider>()));
        }

        // a's collider enters trigger b.
        public static void Enter(GameObject a, GameObject b)
        {
            // Only b's behaviours get OnTriggerEnter here, while Unity also calls it on the other
            // collider's object.
            Message(b, "OnTriggerEnter", a.GetComponent<Collider>());
        }

        public static void RunFrames(int count, float step)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Time.deltaTime = step;
                mTime += step;

                bool started = true;
                while (started)
                {
                    started = false;
                    foreach (MonoBehaviour b in Behaviours())
                    {
                        if (!b.mStarted && Runs(b))
                        {
                            b.mStarted = started = true;
                            Send(b, "Start");
                        }
                    }
                }

                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.mStarted && Runs(b)) { Send(b, "Update"); }
                }

                foreach (var invoke in mInvokes.Where(v => v.due <= mTime + 1e-4).ToList())
                {
                    mInvokes.Remove(invoke);
                    if (!invoke.target.mDestroyed) { Send(invoke.target, invoke.method); }
                }

                foreach (Object obj in mDestroys.ToList())
                {
                    Remove(obj);
                }
                mDestroys.Clear();

                if (mPendingScene >= 0)
                {
                    foreach (GameObject g in mObjects.Where(g => g.transform.mParent is null && !g.mKeep).ToList())
                    {
                        Remove(g);
                    }
                    int scene = mPendingScene;
                    mPendingScene = -1;
                    mScenes[scene]();
                }
            }
        }

        internal static IEnumerable<GameObject> Active()
        {
            return mObjects.Where(g => g.activeInHierarchy);
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(parent is null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.mActive = source.mActive;
            copy.transform.mLocal = source.transform.mLocal;
            copy.transform.mParent = parent;
            parent?.mChildren.Add(copy.transform);
            foreach (Component c in source.mComponents.Where(c => !(c is Transform)))
            {
                copy.Attach(c.CopyTo(copy));
            }
            foreach (Transform child in source.transform.mChildren)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        // Awake on each behaviour of an active object that has not woken, and on its children.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) { return; }
            foreach (MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().Where(b => !b.mAwoken).ToList())
            {
                b.mAwoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in g.transform.mChildren.ToList())
            {
                Wake(child.gameObject);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return mObjects.SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b.enabled && !b.mDestroyed && b.gameObject.activeInHierarchy;
        }

        private static void Message(GameObject g, string method, object arg)
        {
            foreach (MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().ToList())
            {
                Send(b, method, arg);
            }
        }

        // calls the named method of the most derived type, whatever its access.
        private static void Send(MonoBehaviour b, string method, params object[] args)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    // An exception from a script's method leaves RunFrames and ends that frame's
                    // run, unlike Unity, which logs it and goes on with the other scripts;
                    // Program.Execute then prints it as an error.
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }

        private static void Remove(Object obj)
        {
            if (obj.mDestroyed) { return; }
            obj.mDestroyed = true;
            if (obj is GameObject g)
            {
                mObjects.Remove(g);
                // A destroyed component stays in its object's list, so GetComponent can still
                // return it (it compares equal to null), while Unity removes it.
                g.mComponents.ForEach(c => c.mDestroyed = true);
                g.transform.mChildren.ToList().ForEach(child => Remove(child.gameObject));
                g.transform.mParent?.mChildren.Remove(g.transform);
            }
        }
    }
}
