using UnityEngine;

namespace soltenor
{
    /// <summary>
    /// Class that handles ball's movement and properties.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        private GameObject mParent;             // parent (player) that attached to script.
        private Rigidbody mRigidbody;           // ball's rigidbody component.

        private float mSpeed;                   // current ball's speed.
        public float Speed = 12f;               // ball's speed.

        private float mTimeSpeed;               // current ball's speed timer.
        private float mTimeSpeedValue = 6f;    // ball's speed timer.
        private bool mTimeSpeedUpgrade;         // is the ball having it's speed upgraded.

        // attaches ball a specific player.
        public void SetParent(GameObject parent)
        {
            // A ball already attached keeps its first parent; later calls are ignored until the
            // ball is detached.
            if (transform.parent == null)
            {
                mParent = parent;
                // The ball sits under the paddle's first child, which is also where GameManager
                // spawns it.
                transform.SetParent(parent.transform.GetChild(0).transform);
                // Marks the ball as waiting for a serve, which Update uses to read the fire input.
                GameManager.Instance().SetBallInPlay(false);
                Debug.Log("Attach ball to [" + parent.name + "].");
            }
        }

        // upgrade ball's speed.
        public void SetUpgradeSpeed(float ratio)
        {
            // store new speed to hold current time.
            mSpeed = Speed * ratio;

            // reset time.
            mTimeSpeed = 0;

            // enable upgrade.
            mTimeSpeedUpgrade = true;

            // upgrade the speed.
            ResetSpeed();
        }

        /// <summary>
        /// Speed is read here, so changing it after Awake affects only resets after an upgrade
        /// ends.
        /// </summary>
        protected void Awake()
        {
            // Set component(s).
            mRigidbody = GetComponent<Rigidbody>();

            // set speed to default.
            mSpeed = Speed;
        }

        // (algorithm) gather player location and ball location to calculate
        // the point on which block was hit. 
        private Vector3 CalculateHitPoint(Vector3 ball, Vector3 player, float height)
        {
            // local variable(s).
            float y = (ball.y - player.y) / height;
            // The bounce always points away from the paddle's side: a paddle left of x = 0 sends
            // the ball right.
            float x = 0;
            if (player.x < 0) { x = 1; } else { x = -1; }

            // return normalized point.
            return new Vector3(x, y, 0).normalized;
        }

        // collision from a player.
        protected void OnCollisionEnter(Collision other)
        {
            // Side walls make no bounce sound; every other collider plays the hit sound.
            if (other.collider.name != "WallLeft" && other.collider.name != "WallRight")
            {
                // calculate the hit point if player block hit.
                if (other.collider.name == "PlayerLeft" || other.collider.name == "PlayerRight")
                {
                    // Offset y is the ball's height above the paddle centre divided by paddle
                    // height; e.g. 0.5 above a 2-high paddle gives (1, 0.25) normalized, times
                    // mSpeed.
                    mRigidbody.velocity = CalculateHitPoint(transform.position, other.transform.position,
                        other.collider.bounds.size.y) * mSpeed;
                }

                // play sound effect.
                MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_BALLHIT);
            }
        }

        // normalize velocity then upgrade speed.
        private void ResetSpeed()
        {
            // get velocity.
            Vector3 v = new Vector3(mRigidbody.velocity.x, mRigidbody.velocity.y, 0);
            // reset velocity and apply new upgraded speed.
            mRigidbody.velocity = v.normalized * mSpeed;
        }

        // call once per frame.
        protected void Update()
        {
            // local variable(s).
            float fire;
            float x;
            float ran;
            Vector3 initialMove;
            Vector3 velo;
            Vector3 playerGround;
            Vector3 groundNorm;
            float angle;

            // before player serve.
            if (!GameManager.Instance().IsBallInPlay() && !GameManager.Instance().IsPaused())
            {
                // fire input.
                fire = Input.GetAxis(mParent.name + "Fire");
                // GetAxis returns 0 when the axis is idle, so any non-zero value counts as a
                // serve.
                if (fire != 0)
                {
                    // local variable(s).
                    x = 0;
                    if (mParent.name == "PlayerLeft") { x = 1; } else { x = -1; }
                    // Scales the paddle's vertical input by 0 to 1.5, so a still paddle always
                    // serves straight across.
                    ran = Random.Range(0f, 1.5f);
                    initialMove = new Vector3(x, Input.GetAxis(mParent.name) * ran, 0).normalized;

                    // initial ball's movement.
                    velo = new Vector3(mSpeed * initialMove.x, mSpeed * initialMove.y, 0);

                    // detach ball.
                    mParent = null;
                    // Detach before turning physics on so the paddle's motion no longer carries
                    // the ball.
                    transform.parent = null;

                    // set's physics to playable
                    mRigidbody.isKinematic = false;

                    // attach velocity.
                    mRigidbody.velocity = velo;

                    // ball's in play.
                    GameManager.Instance().SetBallInPlay(true);
                }
            }
            else
            {
                // normalized ball's vector.
                groundNorm = mRigidbody.velocity.normalized;

                // define plane parallel from the ground (Y-Axis).
                playerGround = new Vector3(0, groundNorm.y < 0 ? -10f : 10f, 0);

                // normalized plane's vector.
                velo = playerGround.normalized;

                // calculate angle between the two vectors.
                angle = Vector3.Angle(velo, groundNorm);

                // check if ball's vector angle is less than 20 degrees from the vertical.
                if (angle < 20)
                {
                    // Within 20 degrees of vertical the ball gets a push along its own x direction
                    // to stop near-vertical bouncing.
                    mRigidbody.AddForce(groundNorm.x * 30, 0, 0);
                }

                //
                // upgrade ball's speed.
                //
                if (mTimeSpeedUpgrade)
                {
                    // set and update timer.
                    mTimeSpeed += Time.deltaTime;

                    // check a new timer.
                    if (mTimeSpeed >= mTimeSpeedValue)
                    {
                        // reset time speed back to default.
                        mSpeed = Speed;
                        // The upgrade lasts mTimeSpeedValue seconds (6) from the last
                        // SetUpgradeSpeed call.
                        mTimeSpeedUpgrade = false;

                        // reset speed back to default.
                        ResetSpeed();
                    }
                }
            }

            //
            // stuck fix: keeps the ball in the z = 0 plane every frame, serve or not.
            //
            mRigidbody.velocity = new Vector3(mRigidbody.velocity.x, mRigidbody.velocity.y, 0);
        }
    }
}
