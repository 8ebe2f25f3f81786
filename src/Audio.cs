using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Class that handles audio component.
    /// </summary>
    public class Audio : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so Play must not be called before this object has awoken.
        /// </summary>
        private AudioSource mAudio;

        public void Play(AudioClip clip, float volume)
        {
            // load clip and volume and play.
            mAudio.clip = clip;
            mAudio.volume = volume;
            mAudio.Play();

            // invoke destroy when clip ends.
            Invoke("Destroy", clip.length);
        }

        protected void Awake()
        {
            mAudio = GetComponent<AudioSource>();
        }

        protected void Destroy()
        {
            Destroy(this.gameObject);
        }
    }
}
