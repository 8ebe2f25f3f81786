/*
 * Holds the two player names and two volumes in one GameObject kept across scene loads and reached
 * through Instance. Start reads them from a binary file in the working directory, or takes
 * defaults when the file is missing or unreadable, then upper-cases names and clamps volumes to
 * 0–1. The setters normalise the same way, and SaveData writes the fields back in the order Start
 * reads them.
 */
using System;
using System.IO;
using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Class that handles game's data.
    /// </summary>
    public class GameData : MonoBehaviour
    {
        private static GameData mInstance;
        private string mNameLeft = string.Empty;
        private string mNameRight = string.Empty;
        /// <summary>
        /// Start always replaces these initial values, either from the file or through
        /// SetDefaultData.
        /// </summary>
        private float mMusicVolume = 0.5f;
        private float mSoundVolume = 1.0f;
        private string mFileName = "GameData.dat";

        /// <summary>
        /// Null until the first GameData runs Start, so callers in other Start methods depend on
        /// script execution order.
        /// </summary>
        public static GameData Instance()
        {
            return mInstance;
        }

        public string GetNameLeft()
        {
            return mNameLeft;
        }

        public string GetNameRight()
        {
            return mNameRight;
        }

        public float GetVolumeMusic()
        {
            return mMusicVolume;
        }

        public float GetVolumeSound()
        {
            return mSoundVolume;
        }

        // save data to file.
        public void SaveData()
        {
            // prepare data.
            Debug.Log("Processing saving data....");
            // FileMode.Create truncates an existing file; this open sits outside the try, so its
            // exceptions reach the caller.
            BinaryWriter file = new BinaryWriter(File.Open(mFileName, FileMode.Create));

            // exception thrower.
            try
            {
                // save data.
                file.Write(mNameLeft);
                file.Write(mNameRight);
                file.Write(mMusicVolume);
                file.Write(mSoundVolume);
                Debug.Log("Saving data succeeded.");
            }
            catch (Exception ex)
            {
                Debug.Log("Exception: " + ex.Message);
            }

            // close process.
            file.Close();
        }

        // assign data to default values.
        public void SetDefaultData()
        {
            // Names are stored as given here; only VerifyNames, called from the setters and
            // VerifyValues, upper-cases them.
            mNameLeft = DataIndex.NAME_LEFT;
            mNameRight = DataIndex.NAME_RIGHT;
            mMusicVolume = 1.0f;
            mSoundVolume = 1.0f;
        }

        // store new player name.
        public void SetNameLeft(string name)
        {
            mNameLeft = name;
            // Example: "cloud" becomes "CLOUD" and "" becomes "CLOUD"; a null name is not equal to
            // string.Empty, so ToUpper throws.
            VerifyNames(ref mNameLeft, DataIndex.NAME_LEFT);
        }

        // store new player name,
        public void SetNameRight(string name)
        {
            mNameRight = name;
            VerifyNames(ref mNameRight, DataIndex.NAME_RIGHT);
        }

        // store new music volume.
        public void SetVolumeMusic(float value)
        {
            mMusicVolume = value;
            // Only stores the clamped value: 1.3 becomes 1 and -0.2 becomes 0, while NaN fails
            // both comparisons and is kept.
            VerifyVolumes(ref mMusicVolume);
        }

        // store new sound volume.
        public void SetVolumeSound(float value)
        {
            mSoundVolume = value;
            VerifyVolumes(ref mSoundVolume);
        }

        // main initialisation of the class.
        protected void Start()
        {
            Debug.Log("---- Start Game Data ----");

            // Try to initialise instance.
            if (mInstance == null)
            {
                mInstance = this;
                Debug.Log("Initailise instance.");
            }
            else if (mInstance != this)
            {
                // Destroy takes effect after the current frame, so this duplicate still reads the
                // file and calls DontDestroyOnLoad before it disappears; Instance keeps the first
                // one.
                Destroy(gameObject);
                Debug.Log("Destroy instance.");
            }

            // Get file.
            Debug.Log("Looking for game data file....");
            if (File.Exists(mFileName))
            {
                // local variable.
                BinaryReader file = new BinaryReader(File.Open(mFileName, FileMode.Open));

                try
                {
                    // load data.
                    Debug.Log("Located game data (" + mFileName + ").");
                    // A file shorter than the four fields throws EndOfStreamException, caught
                    // below; any values already read are then overwritten by SetDefaultData.
                    mNameLeft = file.ReadString();
                    mNameRight = file.ReadString();
                    mMusicVolume = file.ReadSingle();
                    mSoundVolume = file.ReadSingle();
                }
                catch (Exception ex)
                {
                    // throw error and assign default values.
                    Debug.Log("Exception: " + ex.Message);
                    SetDefaultData();
                }

                // close file process.
                file.Close();
            }
            else
            {
                // file not found, default values.
                Debug.Log("Game data doesn't exists.");
                Debug.Log("Using default values.");
                SetDefaultData();
            }

            // verify parameters.
            VerifyValues();

            // don't destroy on load.
            DontDestroyOnLoad(gameObject);

            Debug.Log("---- Start Game Data ---- Completed");
        }

        // Call once per frame.
        protected void Update()
        {
            // Screenshot feature.
            GameUtil.Screenshot();
        }

        // handles the name before saving.
        private void VerifyNames(ref string var, string value)
        {
            // if empty assign default value.
            if (var == string.Empty)
            {
                var = value.ToUpper();
            }
            else
            {
                // uppercase everything.
                var = var.ToUpper();
            }
        }

        // verify data before saving.
        private void VerifyValues()
        {
            // Applies the setters' checks to whatever Start loaded or defaulted.
            VerifyNames(ref mNameLeft, DataIndex.NAME_LEFT);
            VerifyNames(ref mNameRight, DataIndex.NAME_RIGHT);
            VerifyVolumes(ref mMusicVolume);
            VerifyVolumes(ref mSoundVolume);
        }

        // verify volumes between 0-1
        private void VerifyVolumes(ref float var)
        {
            if (var < 0)
            {
                var = 0;
            }
            else if (var > 1)
            {
                var = 1;
            }
        }
    }
}
