/*
 * Plays the crazy scene, where blocks and upgrades spawn on Respawn points while the ball is in
 * play. It checks spawning, block lives, upgrade effects and the clearing after a goal. Most tests
 * call Crazy first, which closes the help window and then seeds Random with 7, so the random draws
 * start from a fixed seed. WaitFor runs frames until a tagged object exists, and PickUp builds on
 * it to force an upgrade's kind and have the ball enter it. Results are read from printed lines,
 * tags, colours, sprite names and the ball's speed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using soltenor.Example;
using soltenor.Scene.Crazy;
using UnityEngine;
using Xunit;

namespace soltenor.Tests
{
    public class CrazyTests : EngineTest
    {
        // the crazy scene with its help window closed, on a seeded random.
        private static void Crazy()
        {
            Start();
            // Two frames let the scene load; clicking Start closes the help window, and one more
            // frame follows.
            Run("click Crazy", "frames 2", "click Start", "frames 1");
            UnityEngine.Random.seed = 7;
        }

        private static void Serve()
        {
            // Both fire axes are pressed so that whichever paddle holds the ball serves; both are
            // then released.
            Run("axis PlayerLeftFire 1", "axis PlayerRightFire 1", "frames 1", "axis PlayerLeftFire 0", "axis PlayerRightFire 0");
        }

        private static GameObject[] Tagged(string tag)
        {
            return GameObject.FindGameObjectsWithTag(tag);
        }

        // runs frames until an object with the tag appears; returns what those frames printed.
        private static string WaitFor(string tag, int step = 10)
        {
            string output = "";
            // At most 3000 / step batches run, about 3000 frames in all, for example 300 batches
            // of 10; the assert fails the test if nothing with the tag ever appears.
            for (int i = 0; i < 3000 / step && Tagged(tag).Length == 0; i++)
            {
                output += Run("frames " + step);
            }
            Assert.NotEmpty(Tagged(tag));
            return output;
        }

        private static float Speed()
        {
            Vector3 v = GameObject.Find("Ball").GetComponent<Rigidbody>().velocity;
            // Only x and y count toward the speed; z is left out.
            return (float)System.Math.Sqrt(v.x * v.x + v.y * v.y);
        }

        // the first upgrade on the board, made to carry the given upgrade, entered by the ball; blocks
        // are cleared first so that an upgrade finds a free point.
        private static string PickUp(int upgrade)
        {
            BlockManager.Instance().CleanBlocks();
            WaitFor("Upgrades");
            GameObject picked = Tagged("Upgrades")[0];
            picked.GetComponent<Upgrade>().SetUpgrade(null, upgrade);
            string output = Run("enter Ball Upgrade(Clone)", "frames 1");
            // The pickup destroys the upgrade within one frame.
            Assert.False(picked);
            return output;
        }

        // serves, waits for a block and an upgrade, then the left player scores.
        private static void ScoreAmongBlocksAndUpgrades()
        {
            Serve();
            WaitFor("Blocks");
            WaitFor("Upgrades");
            // Entering the right wall is a goal for the left player.
            Run("enter Ball WallRight");
        }

        [Fact]
        public void HelpWindowPlaysTheUpgradeSoundsAndStartsTheGame()
        {
            Start();
            Run("click Crazy", "frames 2");
            // While the help window is open the game is paused and no music plays.
            Assert.True(GameManager.Instance().IsPaused());
            Assert.Equal(("Crazy Game", "0", "0"), (Shown("Title"), Shown("ScoreLeft"), Shown("ScoreRight")));
            Assert.False(MusicManager.Instance().IsPlayingMusic());

            string output = Run("click PictureDeath", "click PictureSlow", "click PictureFast");
            // Each picture plays its own upgrade sound, in click order.
            Assert.Matches("plays SoundUpgradeDeath.*\n(.*\n)*.*plays SoundUpgradeSlow.*\n(.*\n)*.*plays SoundUpgradeFast", output);
            // The random picture prints a Sound line first and then plays one of the three upgrade
            // sounds.
            Assert.Matches(@"Sound: [789]\n(.*\n)*.*plays SoundUpgrade(Death|Slow|Fast)", Run("click PictureRandom"));

            // Start plays the crazy music, and the scene entry line closes the output.
            Assert.EndsWith("MusicManager: plays MusicCrazy (looped) at volume 1\nPlay music.\n---- Enter Scene (3) ---- Completed\n", Run("click Start"));
            Assert.Null(GameObject.Find("HelpWindow"));
            Assert.False(GameManager.Instance().IsPaused());
        }

        [Fact]
        public void BlocksAppearWhileTheBallIsInPlayAndLoseALifeAHit()
        {
            Crazy();
            // With the ball still held, 300 frames spawn no block.
            Run("frames 300");
            Assert.Empty(Tagged("Blocks"));

            Serve();
            Assert.Contains("plays SoundBlockRespawn", WaitFor("Blocks"));
            GameObject block = Tagged("Blocks")[0];
            // A block sits on a Respawn point, at that point's x.
            Assert.Equal("Respawn", block.transform.parent.gameObject.tag);
            Assert.Equal(block.transform.parent.position.x, block.transform.position.x);
            // A block named Block(Clone) may be turned to any of six angles; blocks with other
            // names stay at 0.
            float[] angles = block.name == "Block(Clone)" ? new[] { 0f, 45f, -25f, 90f, -45f, 25f } : new[] { 0f };
            Assert.Contains(block.transform.rotation.eulerAngles.z, angles);

            // green for 3 lives, yellow for 2, red for the last.
            Color[] colours = { new Color(1, 0, 0), new Color(1, 1, 0), new Color(0, 1, 0) };
            // IndexOf gives -1 for an unknown colour, so lives would be 0 and fail the range
            // check; red gives 1, yellow 2 and green 3.
            int lives = System.Array.IndexOf(colours, block.GetComponent<Renderer>().material.color) + 1;
            Assert.InRange(lives, 1, 3);
            for (; lives > 1; lives--)
            {
                Run("collide Ball " + block.name);
                Assert.Equal(colours[lives - 2], block.GetComponent<Renderer>().material.color);
            }
            // The last hit destroys the block by the next frame.
            Assert.Contains("Block destroyed.", Run("collide Ball " + block.name, "frames 1"));
            Assert.False(block);
        }

        [Fact]
        public void UpgradesAreFastOrSlowBeforeAScoreAndExpire()
        {
            Crazy();
            Serve();
            // A step of 1 stops on the very frame the upgrade appears, so the later frame counts
            // start from its spawn.
            Assert.Contains("plays SoundUpgradeRespawn", WaitFor("Upgrades", 1));
            GameObject upgrade = Tagged("Upgrades")[0];
            Assert.Equal("Respawn", upgrade.transform.parent.gameObject.tag);
            Run("frames 480");
            // The upgrade is still there 480 frames after spawning and gone 530 frames later.
            Assert.True(upgrade);

            string[] seen = Tagged("Upgrades").Select(u => u.GetComponent<SpriteRenderer>().sprite.name).ToArray();
            Run("frames 530");
            Assert.False(upgrade);
            seen = seen.Concat(Tagged("Upgrades").Select(u => u.GetComponent<SpriteRenderer>().sprite.name)).ToArray();
            // Before any goal, every upgrade seen is fast or slow.
            Assert.True(seen.Length > 2);
            Assert.All(seen, name => Assert.Contains(name, new[] { "UpgradeFast", "UpgradeSlow" }));
        }

        [Fact]
        public void PickupsApplyForThePlayerWhoLastHitTheBall()
        {
            Crazy();
            // The left-wall entry is a goal for the right player and the right-wall entry one for
            // the left, then 101 frames end the pause: 1 to 1.
            Run("enter Ball WallLeft", "frames 1", "enter Ball WallRight", "frames 101");
            Serve();

            // moving right: the left player's pickup; death takes the right player's point.
            Run("collide Ball PlayerLeft");
            Assert.Contains("plays SoundUpgradeDeath", PickUp(DataIndex.UPGRADE_DEATH));
            Assert.Equal(("1", "0"), (Shown("ScoreLeft"), Shown("ScoreRight")));

            Run("collide Ball PlayerRight");
            // Now the right player hit last, so death takes the left player's point: 1 to 0. The
            // second death leaves the 0 as it is.
            PickUp(DataIndex.UPGRADE_DEATH);
            PickUp(DataIndex.UPGRADE_DEATH);
            Assert.Equal(("0", "0"), (Shown("ScoreLeft"), Shown("ScoreRight")));

            Assert.Contains("plays SoundUpgradeFast", PickUp(DataIndex.UPGRADE_FAST));
            // Fast scales 12 by 1.4 to 16.8.
            Assert.Equal(16.8f, Speed(), 3);
            Run("frames 298");
            Assert.Equal(16.8f, Speed(), 3);
            // The boost lasts more than 298 frames and ends within 301, back at 12.
            Run("frames 3");
            Assert.Equal(12f, Speed(), 3);
            Assert.Contains("plays SoundUpgradeSlow", PickUp(DataIndex.UPGRADE_SLOW));
            // Slow scales 12 by 0.6 to 7.2.
            Assert.Equal(7.2f, Speed(), 3);

            // random is one of death, fast or slow, every time.
            string sounds = string.Concat(Enumerable.Range(0, 30).Select(_ =>
                Capture(() => BlockManager.Instance().TriggerLeftUpgrade(DataIndex.UPGRADE_RANDOM))));
            // Thirty random pickups play exactly thirty upgrade sounds, one each, and each of the
            // three kinds occurs at least once.
            Assert.Equal(30, Regex.Matches(sounds, "plays SoundUpgrade").Count);
            Assert.All(new[] { "Death", "Fast", "Slow" }, kind => Assert.Contains("plays SoundUpgrade" + kind, sounds));
        }

        [Fact]
        public void AScoreClearsBlocksAndUpgradesBeforePlayResumes()
        {
            Crazy();
            ScoreAmongBlocksAndUpgrades();
            // 99 frames after the goal the blocks and upgrades are still there; by 101 frames all
            // are gone.
            Run("frames 99");
            Assert.NotEmpty(Tagged("Blocks"));
            Assert.NotEmpty(Tagged("Upgrades"));
            Run("frames 2");
            Assert.Empty(Tagged("Blocks"));
            Assert.Empty(Tagged("Upgrades"));
        }

        [Fact]
        public void TestSceneStartsAtOnceAndAScoreClearsOnlyBlocks()
        {
            // The test scene starts without a help window and without a pause.
            Start(Scenes.SCENE_TEST);
            Assert.Equal("Test Game", Shown("Title"));
            Assert.False(GameManager.Instance().IsPaused());
            UnityEngine.Random.seed = 7;

            ScoreAmongBlocksAndUpgrades();
            // Here a goal clears the blocks but leaves the upgrades.
            Run("frames 101");
            Assert.Empty(Tagged("Blocks"));
            Assert.NotEmpty(Tagged("Upgrades"));
        }
    }
}
