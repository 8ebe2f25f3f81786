// Stand-in for the Unity engine (not the engine's code): sound and look components of the game's
// scripts. Nothing is heard or drawn: a source keeps whether it plays and prints a line when it
// starts; a renderer keeps its own material.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        private bool mPaused;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) { return; }
            mPaused = false;
            isPlaying = true;
            Console.WriteLine(FormattableString.Invariant(
                $"{name}: plays {clip.name}{(loop ? " (looped)" : " (once)")} at volume {volume}"));
        }

        public void Pause()
        {
            mPaused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (mPaused) { Play(); }
        }

        public void Stop()
        {
            mPaused = isPlaying = false;
        }
    }

    public class Material : Object
    {
        public Color color;

        public Material(Color color)
        {
            this.color = color;
        }
    }

    public class Renderer : Component
    {
        private Material mMaterial;
        private Renderer mOwner;

        // this renderer's own material.
        public Material material
        {
            get
            {
                if (!ReferenceEquals(mOwner, this))
                {
                    mMaterial = new Material(mMaterial is null ? new Color() : mMaterial.color);
                    mOwner = this;
                }
                return mMaterial;
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
