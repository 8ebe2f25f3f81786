using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace soltenor
{
    /// <summary>
    /// Class that handles the Game Manager which is the highest level of the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public int WinningScore = 5;
        public Text NameLeft;
        public Text NameRight;
        public GameObject NotifyWindow;
        public GameObject PrefabsBall;
        public GameObject PrefabsPlayerLeft;
        public GameObject PrefabsPlayerRight;
        public Text ScoreLeft;
        public Text ScoreRight;
        public Text Title;

        protected GameObject mBall;                         // ball instance.
        protected NotifyWindow mNotifyWindow;
        protected GameObject mPlayerLeft;                   // player left instance.
        protected GameObject mPlayerRight;                  // player right instance.
        protected int mScoreLeft;                           // score for left player.
        protected int mScoreRight;                          // score for right player.
        protected static GameManager mInstance;             // instance of the game.
        /// <summary>
        /// Starts paused; Resume or SetPauseGame(false) clears it.
        /// </summary>
        protected bool mPaused = true;                      // is the game paused.
        protected bool mBallInPlay = false;                 // is the ball currently in play.

        public static GameManager Instance()
        {
            return mInstance;
        }

        // decrease left score.
        public void DecreaseLeftScore()
        {
            // decrease score.
            mScoreLeft--;

            // prevent below 0.
            if (mScoreLeft < 0)
            {
                // Scores never go below 0, so extra decreases at 0 are ignored.
                mScoreLeft = 0;
            }

            // update score.
            ScoreLeft.text = mScoreLeft.ToString();
        }

        // decrease right score.
        public void DecreaseRightScore()
        {
            // decrease score.
            mScoreRight--;

            // prevent below 0.
            if (mScoreRight < 0)
            {
                mScoreRight = 0;
            }

            // update score.
            ScoreRight.text = mScoreRight.ToString();
        }

        public bool IsBallInPlay()
        {
            return mBallInPlay;
        }

        public bool IsPaused()
        {
            return mPaused;
        }

        public bool IsScoreExists()
        {
            // True once either side has scored at least one point.
            return (mScoreLeft > 0) || (mScoreRight > 0);
        }

        // restart the game.
        public void Restart()
        {
            // Reset must run before Resume so the score is zeroed before play restarts.
            Reset();
            Resume();
        }

        public void SetBallInPlay(bool state)
        {
            mBallInPlay = state;
        }

        public void SetPauseGame(bool state)
        {
            mPaused = state;
        }

        // trigger left score.
        public void TriggerLeftScore()
        {
            // True means the left player gains the point.
            HandleScore(true);
        }

        // trigger right score.
        public void TriggerRightScore()
        {
            HandleScore(false);
        }

        // creates ball.
        protected void CreateBall(GameObject paddle)
        {
            // instantiate prefab.
            mBall = Instantiate(PrefabsBall, paddle.transform.GetChild(0).transform.position, Quaternion.identity) as GameObject;
            // The name must stay "Ball" for any lookup by name.
            mBall.name = "Ball";

            // attach ball to player.
            mBall.GetComponent<Ball>().SetParent(paddle);

            Debug.Log("Create ball [" + mBall.name + "].");
        }

        // creates player left.
        protected void CreatePaddleLeft()
        {
            // instantiate prefab.
            mPlayerLeft = Instantiate(PrefabsPlayerLeft, PrefabsPlayerLeft.transform.position, Quaternion.identity) as GameObject;
            // Names must stay "PlayerLeft" and "PlayerRight": Ball and Player read input axes and
            // collisions by these names.
            mPlayerLeft.name = "PlayerLeft";
            mPlayerLeft.GetComponent<Player>().Reset();

            Debug.Log("Create player [" + mPlayerLeft.name + "].");
        }

        // creates player right.
        protected void CreatePaddleRight()
        {
            // instantiate prefab.
            mPlayerRight = Instantiate(PrefabsPlayerRight, PrefabsPlayerRight.transform.position, Quaternion.identity) as GameObject;
            mPlayerRight.name = "PlayerRight";
            mPlayerRight.GetComponent<Player>().Reset();

            Debug.Log("Create player [" + mPlayerRight.name + "].");
        }

        // handles everything related to score.
        protected void HandleScore(bool leftPlayer)
        {
            // pause game.
            mPaused = true;

            // destroy ball.
            Destroy(mBall);

            // local variable(s).
            bool exit = false;
            string name = string.Empty;

            //destroy paddles.
            if (leftPlayer == true)
            {
                mScoreLeft++;
                // The player who lost the point gets a fresh paddle and the new ball to serve.
                Destroy(mPlayerRight);

                //Reset new paddle and spawn new ball

                CreatePaddleRight();
                CreateBall(mPlayerRight);

                // local variable(s).
                name = NameLeft.text;
                // Win is checked with >=, so a score already past WinningScore still ends the
                // game.
                exit = mScoreLeft >= WinningScore;
            }
            else
            {
                mScoreRight++;
                Destroy(mPlayerLeft);

                //Reset new paddle and spawn new ball
                CreatePaddleLeft();
                CreateBall(mPlayerLeft);

                // local variable(s).
                name = NameRight.text;
                exit = mScoreRight >= WinningScore;
            }

            // display new score.
            if (!exit)
            {
                // notify score.
                mNotifyWindow.Display("** SCORES **", name);

                // play score sound.
                MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_SCORE);

                // resume game.
                Invoke("Resume", 2.0f);
            }
            else
            {
                // stop music.
                MusicManager.Instance().StopMusic();

                // play winning sound.
                MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_VICTORY);

                // notify winner.
                mNotifyWindow.Display("** WINNER **", name);

                // restart game.
                Invoke("Restart", 13.0f);
            }

            // update score hud.
            UpdateScoreHud();
        }

        // general setup of the game.
        protected void SetupGame(string title, bool start = true)
        {
            Debug.Log("---- Setup Game Process---");

            // prepare random seed.
            GameUtil.SeedRandom();

            // prepare players.
            CreatePaddleLeft();
            CreatePaddleRight();

            // set title screen.
            Title.text = title;

            // load new names.
            this.NameLeft.text = GameData.Instance().GetNameLeft();
            this.NameRight.text = GameData.Instance().GetNameRight();

            // randomise ball.
            if (GameUtil.RandomBoolean() == true)
            {
                // The first serve goes to a randomly chosen side.
                CreateBall(mPlayerLeft);
            }
            else
            {
                CreateBall(mPlayerRight);
            }

            // start game.
            if (start)
            {
                Restart();
            }
            else
            {
                // With start false the scores are zeroed but the game stays paused.
                Reset();
            }

            Debug.Log("---- Setup Game Completed ----");
        }

        // update score hud.
        protected void UpdateScoreHud()
        {
            // set new score.
            ScoreLeft.text = mScoreLeft.ToString();
            ScoreRight.text = mScoreRight.ToString();
        }

        // reset game.
        protected virtual void Reset()
        {
            // reset player's position
            mPlayerLeft.GetComponent<Player>().Reset();
            mPlayerRight.GetComponent<Player>().Reset();

            // reset score.
            mScoreLeft = 0;
            mScoreRight = 0;
            ScoreLeft.text = "0";
            ScoreRight.text = "0";
        }

        // resume game.
        protected virtual void Resume()
        {
            // resume game.
            mPaused = false;

            // prepare music.
            MusicManager.Instance().PlayMusic();

            // sleep notify window.
            mNotifyWindow.gameObject.SetActive(false);
        }

        // main entry of the class.
        protected virtual void Start()
        {
            Debug.Log("---- Start Game Manager ----");

            // check if instance of the game manager exists.
            if (mInstance == null)
            {
                mInstance = this;
            }
            else if (mInstance != this)
            {
                // A duplicate is destroyed but still reads its notify window below.
                Destroy(gameObject);
            }

            // get notify window.
            mNotifyWindow = NotifyWindow.GetComponent<NotifyWindow>();

            Debug.Log("---- Start Game Manager ---- Completed");
        }

        // call once per frame.
        protected virtual void Update()
        {
            // back to menu.
            if (Input.GetButton("Cancel"))
            {
                // stop music.
                MusicManager.Instance().Stop();

                // load menu screen.
                SceneManager.LoadScene(DataIndex.SCENE_TITLE);
            }
        }
    }
}
