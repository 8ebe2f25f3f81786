/*
 * Constants the other classes compare against: sound codes picked in MusicManager.HandleSound,
 * scene codes matched in MusicManager.EnterScene, and default names GameData uses for empty player
 * names.
 */
using UnityEngine;

namespace soltenor
{
    public class DataIndex
    {
        //
        // Default name(s) of the players.
        //
        public static string NAME_LEFT = "Cloud";
        /// <summary>
        /// VerifyNames upper-cases this default, so an empty right name becomes SQUALL.
        /// </summary>
        public static string NAME_RIGHT = "Squall";

        //
        // Sound/Music index.
        //
        public static int SOUND_NONE = 0;
        /// <summary>
        /// HandleSound maps each of these codes to its clip; SOUND_NONE or any unlisted value
        /// clears the clip, so nothing plays.
        /// </summary>
        public static int SOUND_BALLHIT = 1;
        public static int SOUND_SCORE = 2;
        public static int SOUND_VICTORY = 3;
        public static int SOUND_UI = 4;
        public static int SOUND_BLOCK_RESPAWN = 5;
        public static int SOUND_UPGRADE_RESPAWN = 6;
        public static int SOUND_UPGRADE_DEATH = 7;
        public static int SOUND_UPGRADE_SLOW = 8;
        public static int SOUND_UPGRADE_FAST = 9;

        //
        // Scene index.
        //
        public static int SCENE_NONE = -1;
        /// <summary>
        /// Values are passed to MusicManager.EnterScene; SCENE_TITLE is also the scene loaded on
        /// Cancel.
        /// </summary>
        public static int SCENE_TITLE = 0;
        /// <summary>
        /// MusicManager starts at SCENE_NONE, so its first EnterScene with any of these values
        /// stops the music first.
        /// </summary>
        public static int SCENE_CREDIT = 1;
        public static int SCENE_CLASSIC = 2;
        public static int SCENE_CRAZY = 3;

        //
        // Upgrade index.
        //
        public static int UPGRADE_NONE = 0;
        public static int UPGRADE_RANDOM = 1;
        public static int UPGRADE_DEATH = 2;
        public static int UPGRADE_SLOW = 3;
        public static int UPGRADE_FAST = 4;
    }
}
