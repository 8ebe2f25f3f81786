using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Class that handles music, and audio processes.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        public GameObject PrefabAudio;

        //
        // Music variables.
        //
        public AudioClip MusicClassic;
        public AudioClip MusicCrazy;
        public AudioClip MusicCredit;
        public AudioClip MusicTitle;

        //
        // Sound variables.
        //
        public AudioClip SoundBallHit;
        public AudioClip SoundBlockRespawn;
        public AudioClip SoundScore;
        public AudioClip SoundVictory;
        public AudioClip SoundUi;

        //
        // Upgrade Sound variables.
        //
        public AudioClip SoundUpgradeDeath;
        public AudioClip SoundUpgradeFast;
        public AudioClip SoundUpgradeSlow;
        public AudioClip SoundUpgradeRespawn;

        private static MusicManager mInstance;  // instance of the class.
        private AudioSource mMusic;             // music component.
        private AudioSource mSound;             // sound component.
        /// <summary>
        /// Starts at SCENE_NONE so the first EnterScene always stops music.
        /// </summary>
        private int mScene = DataIndex.SCENE_NONE;  // scene index.
        /// <summary>
        /// When false, HandleSound clears the clip, so PlaySound and PlaySoundThreaded play
        /// nothing.
        /// </summary>
        private bool mSoundState = true;        // mute respawn sound.

        public static MusicManager Instance()
        {
            return mInstance;
        }

        // prepare music/sound on certain scene.
        public void EnterScene(int scene)
        {
            Debug.Log("---- Enter Scene (" + scene + ") ----");

            // reset music track.
            if (mScene != scene)
            {
                // Entering the same scene again keeps the current track playing.
                StopMusic();
            }

            // load scene music.
            if (scene == DataIndex.SCENE_TITLE)
            {
                mMusic.clip = MusicTitle;
                mMusic.loop = true;
                Debug.Log("Load title scene music.");
            }
            else if (scene == DataIndex.SCENE_CREDIT)
            {
                mMusic.clip = MusicCredit;
                // Credit music plays once; the other scenes loop.
                mMusic.loop = false;
                Debug.Log("Load credit scene music.");
            }
            else if (scene == DataIndex.SCENE_CLASSIC)
            {
                mMusic.clip = MusicClassic;
                mMusic.loop = true;
                Debug.Log("Load classic scene music.");
            }
            else if (scene == DataIndex.SCENE_CRAZY)
            {
                mMusic.clip = MusicCrazy;
                mMusic.loop = true;
                Debug.Log("Load crazy scene music.");
            }
            else
            {
                mMusic.clip = null;
                Debug.Log("Failed to load music.");
            }

            // play music.
            if (mMusic.clip) { PlayMusic(); }
            mScene = scene;

            Debug.Log("---- Enter Scene (" + scene + ") ---- Completed");
        }

        // check if music is currently playing.
        public bool IsPlayingMusic()
        {
            return mMusic.isPlaying;
        }

        // pause the music.
        public void PauseMusic(bool state)
        {
            if (state)
            {
                // get pause state.
                if (mMusic.isPlaying == true) { mMusic.Pause(); }
            }
            else
            {
                // resume.
                if (mMusic.isPlaying == false) { mMusic.UnPause(); }
            }
        }

        // played looped music.
        public void PlayMusic()
        {
            if (!mMusic.isPlaying)
            {
                mMusic.Play();
                Debug.Log("Play music.");
            }
        }

        // play sound.
        public void PlaySound(int sound)
        {
            // handle the sound.
            HandleSound(sound);     

            // play sound.
            if (mSound.clip)
            {
                mSound.Play();
                Debug.Log("Play sound.");
            }
        }

        // allow sound to be played in threads.
        public void PlaySoundThreaded(int sound)
        {
            // handle the sound.
            HandleSound(sound);

            // play sound.
            if (mSound.clip)
            {
                // use the prefabs as our audio component.
                GameObject audio = Instantiate(PrefabAudio, Vector3.zero, Quaternion.identity) as GameObject;

                // set parameter on the audio component.
                // The current sound volume is copied at spawn time; later volume changes do not
                // affect it.
                audio.GetComponent<Audio>().Play(mSound.clip, mSound.volume);
                Debug.Log("Play threaded sound. Destroy in " + mSound.clip.length);
            }
        }

        // set new state for sound state check.
        public void SetStateSound(bool state)
        {
            mSoundState = state;
        }

        // stop music/sound.
        public void Stop()
        {
            StopMusic();    // stop music.
            StopSound();    // stop sound.
        }

        // stop playing music.
        public void StopMusic()
        {
            mMusic.Stop();
        }

        // stop playing sounds.
        public void StopSound()
        {
            // normal playing sounds.
            mSound.Stop();

            // stop threaded sounds.
            GameObject[] sounds = GameObject.FindGameObjectsWithTag("Audios");
            foreach (GameObject audio in sounds)
            {
                Destroy(audio);
            }
        }

        // set new music volume.
        public void SetVolumeMusic(float value)
        {
            mMusic.volume = value;
        }

        // set new sound volume.
        public void SetVolumeSound(float value)
        {
            mSound.volume = value;
        }

        // load new sound.
        private void HandleSound(int sound)
        {
            // check sound state.
            if (!mSoundState) { mSound.clip = null; return; }

            // get the right sound.
            if (sound == DataIndex.SOUND_BALLHIT)
            {
                mSound.clip = SoundBallHit;
                Debug.Log("Load sound ball hit.");
            }
            else if (sound == DataIndex.SOUND_SCORE)
            {
                mSound.clip = SoundScore;
                Debug.Log("Load sound score.");
            }
            else if (sound == DataIndex.SOUND_UI)
            {
                mSound.clip = SoundUi;
                Debug.Log("Load sound ui.");
            }
            else if (sound == DataIndex.SOUND_VICTORY)
            {
                mSound.clip = SoundVictory;
                Debug.Log("Load sound victory.");
            }
            else if (sound == DataIndex.SOUND_BLOCK_RESPAWN)
            {
                mSound.clip = SoundBlockRespawn;
                Debug.Log("Load sound block respawn.");
            }
            else if (sound == DataIndex.SOUND_UPGRADE_DEATH)
            {
                mSound.clip = SoundUpgradeDeath;
                Debug.Log("Load sound upgrade death.");
            }
            else if (sound == DataIndex.SOUND_UPGRADE_SLOW)
            {
                mSound.clip = SoundUpgradeSlow;
                Debug.Log("Load sound upgrade slow.");
            }
            else if (sound == DataIndex.SOUND_UPGRADE_FAST)
            {
                mSound.clip = SoundUpgradeFast;
                Debug.Log("Load sound upgrade fast.");
            }
            else if (sound == DataIndex.SOUND_UPGRADE_RESPAWN)
            {
                mSound.clip = SoundUpgradeRespawn;
                Debug.Log("Load sound upgrade respawn.");
            }
            else
            {
                mSound.clip = null;
                Debug.Log("Failed to load sound.");
            }
        }

        // main entry of this class.
        private void Start()
        {
            Debug.Log("---- Start Music Manager ----");

            // Try to initialise instance.
            if (mInstance == null)
            {
                mInstance = this;
                Debug.Log("Initailise instance.");
            }
            else if (mInstance != this)
            {
                Destroy(gameObject);
                Debug.Log("Destroy instance.");
            }

            // prepare audio component.
            Debug.Log("Initialise audio data.");
            // Sources are created in Start, so calls to this manager before Start fail.
            mMusic = gameObject.AddComponent<AudioSource>();
            mSound = gameObject.AddComponent<AudioSource>();
            mMusic.playOnAwake = false;
            mSound.playOnAwake = false;

            // prevent destroy between scenes.
            DontDestroyOnLoad(gameObject);

            Debug.Log("---- Start Music Manager ---- Completed");
        }
    }
}
