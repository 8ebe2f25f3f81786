// Stand-in for the Unity engine (not the engine's code): the physics types that the game's scripts
// read. Nothing is simulated: a body keeps its velocity and the host delivers the contacts.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // mass 1: the force over this frame's step changes the velocity.
        public void AddForce(float x, float y, float z)
        {
            velocity = velocity + new Vector3(x, y, z) * Time.deltaTime;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Collider : Component
    {
        public Bounds bounds;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }
}
