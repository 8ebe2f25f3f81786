// Stand-in for the Unity engine (not the engine's code): the object model that the game's scripts
// call, written from those calls. Engine.cs runs it.
namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            Engine.mDestroys.Add(obj);
        }

        /// <summary>
        /// A component passed here throws an InvalidCastException, while Unity keeps the
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).mKeep = true;
        }

        // copies the object with its children and components, named "<name>(Clone)", and wakes it.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        // a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.mDestroyed, bNull = b is null || b.mDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mKeep;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.mObjects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; }

        internal bool activeInHierarchy
        {
            get { return mActive && (transform.mParent is null || transform.mParent.gameObject.activeInHierarchy); }
        }

        // active objects only.
        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(g => g.tag == tag).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            mActive = value;
            // No OnEnable or OnDisable is sent here, unlike Unity.
            Engine.Wake(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.mGameObject = this;
            mComponents.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        // a copy with the same field values, on another object, not yet awake or started.
        internal Component CopyTo(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.mGameObject = target;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.mAwoken = behaviour.mStarted = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        // calls the named method of this behaviour once that much frame time has passed.
        public void Invoke(string methodName, float time)
        {
            Engine.mInvokes.Add((this, methodName, Engine.mTime + time));
        }
    }

    public class Transform : Component
    {
        internal Vector3 mLocal;
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Quaternion rotation;

        // the world position: a child moves with its parent.
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity: a child's world position is
            // just the parent's position plus its offset.
            get { return mParent is null ? mLocal : mParent.position + mLocal; }
            set { mLocal = mParent is null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        // sees inactive children too.
        public Transform Find(string name)
        {
            // A name containing slashes is not taken as a path here, while Unity's Transform.Find
            // follows it down the hierarchy.
            return mChildren.Find(child => child.name == name);
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        // keeps the world position.
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            position = world;
            Engine.Wake(gameObject);
        }
    }
}
