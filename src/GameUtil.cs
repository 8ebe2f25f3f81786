using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Util class for gaming.
    /// </summary>
    public class GameUtil
    {
        private static bool mScreenshotReady = true;
        private static float mScreenshotTime = 0;

        // return random bool value.
        public static bool RandomBoolean()
        {
            // Range(0, 100) gives 0 to 99, so 50 to 99 is true: an even chance.
            if (Random.Range(0, 100) >= 50)
            {
                return true;
            }

            return false;
        }

        // handle screenshot processof the game.
        public static void Screenshot()
        {
            // update timer.
            mScreenshotTime += Time.deltaTime;

            // check timer.
            if (mScreenshotTime >= 2.0f)
            {
                // reset timer.
                mScreenshotTime = 0;
                mScreenshotReady = true;
            }

            // check if capture button is pressed.
            if (Input.GetButton("Screenshot") && mScreenshotReady)
            {
                // screenshot once every couple of seconds.
                mScreenshotReady = false;

                // filename of the capture.
                string filename = "CrazyPong_Screenshot.png";
                // Debug builds reuse one file name and overwrite it; other builds add the tick
                // count so each shot is kept.
                if (!Debug.isDebugBuild)
                {
                    filename = "CrazyPong_" + System.DateTime.Now.Ticks.ToString() + ".png";
                }

                // take the screenshot.
                Application.CaptureScreenshot(filename);

                // console notification.
                Debug.Log("Capture: " + filename);
            }
        }

        // prepare randomisation.
        public static void SeedRandom()
        {
            // The 64-bit tick count is cut to 32 bits; only the seed changes, not the range.
            Random.seed = (int)System.DateTime.Now.Ticks;
        }
    }
}
