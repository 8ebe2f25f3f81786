/*
 * Plays the classic scene through the example host's commands and checks what it prints and where
 * its objects end up. The constructor opens the title, clicks Classic and runs two frames, because
 * a scene load only takes effect at the end of a frame. So every test starts with the paddles
 * placed and the ball waiting on one of them. Tests steer with axis and button commands, fake
 * contacts with collide and trigger entries with enter. They then read positions, the ball's body,
 * the holding paddle and the shown texts.
 */
using UnityEngine;
using Xunit;

namespace soltenor.Tests
{
    public class ClassicTests : EngineTest
    {
        public ClassicTests()
        {
            Start();
            Run("click Classic", "frames 2");
        }

        private static Vector3 At(string name)
        {
            return GameObject.Find(name).transform.position;
        }

        private static Rigidbody Ball()
        {
            return GameObject.Find("Ball").GetComponent<Rigidbody>();
        }

        // the paddle whose first child holds the waiting ball.
        private static string Holder()
        {
            // While the ball waits, its grandparent is the paddle; once it is served it has no
            // parent, and the null-conditional then gives null.
            return GameObject.Find("Ball").transform.parent?.parent.name;
        }

        private static string Other(string paddle)
        {
            // Any name other than PlayerLeft, null included, maps to PlayerLeft.
            return paddle == "PlayerLeft" ? "PlayerRight" : "PlayerLeft";
        }

        [Fact]
        public void SetupPutsPaddlesBallAndNames()
        {
            Assert.Equal(("Classic Game", "CLOUD", "SQUALL", "0", "0"),
                (Shown("Title"), Shown("NameLeft"), Shown("NameRight"), Shown("ScoreLeft"), Shown("ScoreRight")));
            Assert.Equal((-8f, 0f, 8f, 0f), (At("PlayerLeft").x, At("PlayerLeft").y, At("PlayerRight").x, At("PlayerRight").y));
            // The first server may be either paddle, and the test accepts both.
            Assert.Contains(Holder(), new[] { "PlayerLeft", "PlayerRight" });
            Assert.False(GameManager.Instance().IsPaused());
            Assert.False(GameManager.Instance().IsBallInPlay());
            Assert.True(MusicManager.Instance().IsPlayingMusic());
        }

        [Fact]
        public void PaddlesMoveBySpeedWithinBounds()
        {
            Run("axis PlayerLeft 1", "frames 3");
            // Full axis for three frames moves 1.2, so 0.4 a frame.
            Assert.Equal(1.2f, At("PlayerLeft").y, 4);
            Run("frames 20");
            // At 0.4 a frame, twenty more frames would reach 9.2, so 3.2 is the upper limit the
            // paddle is held to.
            Assert.Equal(3.2f, At("PlayerLeft").y);
            Run("axis PlayerLeft -1", "axis PlayerRight -1", "frames 30");
            // Thirty frames down cover the 6.4 to the lower limit, which mirrors the upper one; x
            // never moves.
            Assert.Equal((-8f, -3.2f, 8f, -3.2f), (At("PlayerLeft").x, At("PlayerLeft").y, At("PlayerRight").x, At("PlayerRight").y));
        }

        [Fact]
        public void ServeReleasesTheBallTowardTheOtherSide()
        {
            string server = Holder();
            Run("axis " + Other(server) + "Fire 1", "frames 1");
            // Fire on the paddle without the ball does not serve.
            Assert.Equal(server, Holder());

            // A negative fire axis on the holder also serves: the ball leaves its parent, stops
            // being kinematic and moves at 12 toward the other side, plus for a left server and
            // minus for a right one.
            Run("axis " + Other(server) + "Fire 0", "axis " + server + "Fire -1", "frames 1");
            Assert.Null(Holder());
            Assert.False(Ball().isKinematic);
            Assert.Equal(server == "PlayerLeft" ? 12f : -12f, Ball().velocity.x, 4);
            Assert.True(GameManager.Instance().IsBallInPlay());

            // a still paddle serves straight across, far from vertical: no push.
            Run("frames 5");
            Assert.Equal(server == "PlayerLeft" ? 12f : -12f, Ball().velocity.x, 4);
        }

        [Fact]
        public void BallBouncesOffPaddlesByWhereItHits()
        {
            string server = Holder(), other = Other(server);
            // Serve, then move the receiving paddle down for one frame, 0.4 below the ball's line,
            // and stop it.
            Run("axis " + server + "Fire 1", "frames 1", "axis " + other + " -1", "frames 1", "axis " + other + " 0");

            // 0.4 above the centre of a 2-high paddle.
            Assert.Contains("plays SoundBallHit", Run("collide Ball " + other));
            // The bounce direction is (away, offset / paddle height), here (±1, 0.4 / 2 = 0.2),
            // normalised and scaled to 12 so the speed stays 12: x is about ±11.767 and y about
            // 2.353.
            Vector3 away = new Vector3(other == "PlayerLeft" ? 1 : -1, 0.2f, 0).normalized * 12;
            Assert.Equal((away.x, away.y), (Ball().velocity.x, Ball().velocity.y));

            // Side walls make no sound on contact; goals come from the enter trigger instead.
            Assert.DoesNotContain("plays", Run("collide Ball WallLeft", "collide Ball WallRight"));
            Assert.Contains("plays SoundBallHit", Run("collide Ball WallTop"));
            // The top wall plays the hit sound and leaves x as it was.
            Assert.Equal(away.x, Ball().velocity.x);

            // within 20 degrees of vertical the ball is pushed along x.
            Ball().velocity = new Vector3(1, 12, 0);
            Run("frames 1");
            // (1, 12) is about 4.8 degrees from vertical, so one frame is enough to add to x.
            Assert.True(Ball().velocity.x > 1.04f);
        }

        [Fact]
        public void ScoreNotifiesAndTheLoserServesAfterTwoSeconds()
        {
            // The right paddle moves up 0.8 and stops, so that its reset to (8, 0) after the goal
            // can be seen.
            Run("axis PlayerRight 1", "frames 2", "axis PlayerRight 0");
            GameObject loser = GameObject.Find("PlayerRight");

            string output = Run("enter Ball WallRight");
            // Entering the right wall scores for the left player, CLOUD, and the title line prints
            // before the name.
            Assert.Contains("Title: ** SCORES **\nText: CLOUD\n", output);
            Assert.Contains("PrefabAudio(Clone): plays SoundScore", output);
            Assert.Equal(("1", "0"), (Shown("ScoreLeft"), Shown("ScoreRight")));
            Assert.True(GameManager.Instance().IsPaused());

            Run("frames 1");
            // The loser's paddle object is destroyed and replaced by a new one, and a destroyed
            // object compares false.
            Assert.False(loser);
            Assert.Equal((8f, 0f), (At("PlayerRight").x, At("PlayerRight").y));
            Assert.Equal("PlayerRight", Holder());
            // Holding fire during the pause does not serve; 98 frames after the goal the notify
            // window still shows.
            Run("axis PlayerRightFire 1", "frames 97", "axis PlayerRightFire 0");
            Assert.Equal("PlayerRight", Holder());
            Assert.NotNull(GameObject.Find("NotifyWindow"));

            Run("frames 3");
            // 101 frames after the goal the pause is over and the window is gone.
            Assert.False(GameManager.Instance().IsPaused());
            Assert.Null(GameObject.Find("NotifyWindow"));

            // A goal for the right player makes the left paddle the next server.
            Assert.Contains("Text: SQUALL\n", Run("enter Ball WallLeft"));
            Assert.Equal(("1", "1"), (Shown("ScoreLeft"), Shown("ScoreRight")));
            Run("frames 1");
            Assert.Equal("PlayerLeft", Holder());
        }

        [Fact]
        public void FiveGoalsWinAndTheGameRestartsThirteenSecondsLater()
        {
            // Four right goals, each followed by the 101 frames the pause needs before the next
            // one.
            for (int i = 0; i < 4; i++)
            {
                Run("enter Ball WallLeft", "frames 101");
            }
            string output = Run("enter Ball WallLeft");
            Assert.Contains("Title: ** WINNER **\nText: SQUALL\n", output);
            Assert.Contains("PrefabAudio(Clone): plays SoundVictory", output);
            Assert.Equal("5", Shown("ScoreRight"));
            // The win stops the music.
            Assert.False(MusicManager.Instance().IsPlayingMusic());

            // 640 frames later the final score still shows; within 15 more frames the classic
            // music restarts, the scores return to zero and the game is unpaused.
            Run("frames 640");
            Assert.Equal("5", Shown("ScoreRight"));
            Assert.Contains("MusicManager: plays MusicClassic", Run("frames 15"));
            Assert.Equal(("0", "0"), (Shown("ScoreLeft"), Shown("ScoreRight")));
            Assert.False(GameManager.Instance().IsPaused());
        }
    }
}
