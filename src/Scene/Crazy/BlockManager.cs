using soltenor.Scene;
using soltenor.Scene.Crazy;
using UnityEngine;

namespace soltenor.Scene.Crazy {
  /// <summary>
  /// Spawns destroyable blocks and upgrades on free "Respawn" points every couple of seconds while
  /// the ball is in play, and applies upgrades picked up by a player.
  /// </summary>
  public class BlockManager : MonoBehaviour {

    //Prefabs and sprites
    public GameObject PrefabsBlock;
    public GameObject PrefabsSphere;
    public GameObject PrefabsUpgrade;
    public Sprite UpgradeDeath;
    public Sprite UpgradeFast;
    public Sprite UpgradeSlow;
    public Sprite UpgradeRandom;

    //singelton
    private static BlockManager mInstance;

    /// <summary>
    /// Seconds accumulated since the last block spawn attempt; reset to zero after each attempt,
    /// whether or not anything spawned.
    /// </summary>
    private float mTimeBlocks;
    private float mTimeUpgrades;
    /// <summary>
    /// Interval in seconds between spawn attempts; with the 50% roll each point gets on average one
    /// spawn every 4 seconds.
    /// </summary>
    private float mRespawnBlocks = 2.0f;
    private float mRespawnUpgrades = 2.0f;

    //support
    private float[] mRotations;
    /// <summary>
    /// Order matters: RespawnUpgrades skips the first two entries when no score exists, and
    /// HandleUpgrade draws from index 1 upward.
    /// </summary>
    private int[] mUpgrades;

    /// <summary>
    /// Returns the Block Manager implementation instance.
    /// </summary>
    public static BlockManager Instance() {
      return mInstance;
    }

    /// <summary>
    /// Cleanup blocks and upgrades.
    /// </summary>
    public void CleanUp() {
      CleanBlocks();
      CleanUpgrades();
    }

    /// <summary>
    /// Cleanup blocks
    /// </summary>
    public void CleanBlocks() {
      //find all objets with blocks tag
      GameObject[] blocks = GameObject.FindGameObjectsWithTag("Blocks");
      foreach (GameObject block in blocks) {
        //destroy block
        Destroy(block);
      }
    }

    /// <summary>
    /// Cleanup upgrades
    /// </summary>
    public void CleanUpgrades() {
      GameObject[] upgrades = GameObject.FindGameObjectsWithTag("Upgrades");
      foreach (GameObject upgrade in upgrades) {
        Destroy(upgrade);
      }
    }

    /// <summary>
    /// Respawn a block (Destroyable).
    /// </summary>
    public void RespawnBlocks() {
      //50% chance to spawn block
      if (GameUtil.RandomBoolean()) {
        //Get what spawn point is free
        GameObject respawn = GetRespawnLocation();
        // Null when the randomly picked point already holds a child, so a busy point simply skips
        // this attempt instead of retrying.
        if (respawn != null) {
          GameObject block = null;

          if (GameUtil.RandomBoolean()) {
            //spawn regural block
          block =  Instantiate(PrefabsBlock, respawn.transform.position, Quaternion.Euler(0, 0, GetRotation())) as GameObject;
          }
          else {
            //spawn sphere block
            block = Instantiate(PrefabsSphere, respawn.transform.position, Quaternion.identity) as GameObject;
          }
          
          //Set created block as child element of the respawn
          block.transform.SetParent(respawn.transform);

          //play sound
          MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_BLOCK_RESPAWN);

          //write debug
          Debug.Log("Add block respawn at [" + respawn.transform.parent.name + "] [" + respawn.name + "].");
        }
      }
    }

    /// <summary>
    /// Spawn a upgrade at random spawn location
    /// </summary>
    public void RespawnUpgrades() {
      //50% chance to spawn upgrade
      if (GameUtil.RandomBoolean()) {

        //Get what spawn point is free
        GameObject respawn = GetRespawnLocation();

        //check if respawn postions exists
        if (respawn != null) {

          //spanw upgrade at random respawn postion
          GameObject upgradeObject = Instantiate(PrefabsUpgrade, respawn.transform.position, Quaternion.identity) as GameObject;

          //set upgrade as child objects of respawn postion
          upgradeObject.transform.SetParent(respawn.transform);

          //grab the upgrade and set a random state
          Upgrade upgrade = upgradeObject.GetComponent<Upgrade>();

          //set random
          int upgradeIndex = 0;
          // Starting at index 2 leaves only fast and slow, so death (which lowers a score) and
          // random (which can become death) cannot spawn before any point is scored.
          if (!GameManager.Instance().IsScoreExists()) {
            //only check for fast and slow upgrade
            upgradeIndex = 2;
          }

          //get random upgrade
          int upgradeId = mUpgrades[Random.Range(upgradeIndex, mUpgrades.Length)];
          //check if the upgrade is a death state, set death sprite
          if (upgradeId == DataIndex.UPGRADE_DEATH) {
            // An id matching none of these branches keeps the prefab's default sprite.
            upgrade.SetUpgrade(UpgradeDeath, upgradeId);
          }
          //check if the upgrade is a slow state, set slow sprite
          else if (upgradeId == DataIndex.UPGRADE_SLOW) {
            upgrade.SetUpgrade(UpgradeSlow, upgradeId);
          }
          //check if the upgrade is a random state, set random sprite
          else if (upgradeId == DataIndex.UPGRADE_RANDOM) {
            upgrade.SetUpgrade(UpgradeRandom, upgradeId);
          }
          //check if the upgrade is a fast state, set fast sprite
          else if (upgradeId == DataIndex.UPGRADE_FAST) {
            upgrade.SetUpgrade(UpgradeFast, upgradeId);
          }

          //play sound
          MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_UPGRADE_RESPAWN);

          //write debug
          Debug.Log("Add upgrade respawn at [" + respawn.transform.parent.name + "] [" + respawn.name + "].");
        }
      }
    }

    /// <summary>
    /// Event from upgrade when trigger by the left player.
    /// </summary>
    public void TriggerLeftUpgrade(int upgrade) {
      // The player passed here is the one credited; the death upgrade penalises the opposite side.
      HandleUpgrade(true, upgrade);
    }

    /// <summary>
    /// Event from upgrade after trigger by the right player.
    /// </summary>
    public void TriggerRightUpgrade(int upgrade) {
      HandleUpgrade(false, upgrade);
    }

    /// <summary>
    /// Returns a random respawn location when it holds no child, otherwise null.
    /// </summary>
    private GameObject GetRespawnLocation() {
      //Grab all respawn locations
      GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");

      //grab a random respawn location
      GameObject respawn = respawns[Random.Range(0, respawns.Length)];

      //check if the random location has no children
      if (respawn.transform.childCount == 0) {

        //return the respawn location when there is no child block
        return respawn;
      }

      //nothing found
      return null;
    }

    /// <summary>
    /// Returns a random respawn location.
    /// </summary>
    private GameObject GetRespawn() {
      //Grab all respawn locations
      GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");    

      // The loop counter is never incremented.
      int loop = 0;

      GameObject respawn = null;
      do {
        //grab a random respawn location
        respawn = respawns[Random.Range(0, respawns.Length)];
      } while (!respawn || loop >= 4);

      return respawn;
    }

    /// <summary>
    /// Returns a random rotation
    /// </summary>
    private float GetRotation() {
      // Angles in degrees about the Z axis, applied only to regular blocks; spheres spawn
      // unrotated.
      return mRotations[Random.Range(0, mRotations.Length)];
    }

    /// <summary>
    /// Handle the incoming upgrade event. 
    /// Apply the incoming upgrade from the player (left or right).
    /// </summary>
    private void HandleUpgrade(bool leftPlayer, int upgrade) {
      //Check for random state, when true apply a random upgrade
      if (upgrade == DataIndex.UPGRADE_RANDOM) {
        // Draws death, fast or slow from index 1 of mUpgrades upward.
        upgrade = mUpgrades[Random.Range(1, mUpgrades.Length)];
      }
      //Check if upgrade is death
      if (upgrade == DataIndex.UPGRADE_DEATH) {
        //Check for left or right player
        if (leftPlayer) {
          //Left player so decrease right player score
          GameManager.Instance().DecreaseRightScore();
        }
        else {
          //Right player so decrease left player score
          GameManager.Instance().DecreaseLeftScore();
        }

        //Play sound
        MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_UPGRADE_DEATH);
      }
      //Check if upgrade is slow
      else if (upgrade == DataIndex.UPGRADE_SLOW) {
        //find ball object.
        GameObject ball = GameObject.Find("Ball");
        // The ball may be absent between points, in which case only the sound plays.
        if (ball) {
          //set slow upgrade
          ball.GetComponent<Ball>().SetUpgradeSpeed(0.6f);
        }

        //Play sound
        MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_UPGRADE_SLOW);
      }
      //Check if upgrade is fast
      else if (upgrade == DataIndex.UPGRADE_FAST) {
        //find ball object.
        GameObject ball = GameObject.Find("Ball");
        if (ball) {
          //set fast upgrade
          ball.GetComponent<Ball>().SetUpgradeSpeed(1.4f);
        }

        //Play sound
        MusicManager.Instance().PlaySoundThreaded(DataIndex.SOUND_UPGRADE_FAST);
      }
    }

  	// Use this for initialization
  	private void Start() {
      // A duplicate manager destroys its own object but still fills its arrays below; Instance
      // keeps returning the first one.
      Debug.Log("---- Start Block Manager ----");
      //Setup singleton
      if (mInstance == null) {
        //Initialise when null
        mInstance = this;
        Debug.Log("Initailise instance.");
      }
      else if (mInstance != this) {
        //destroy when not null
        Destroy(gameObject);
        Debug.Log("Destroy instance.");
      }

      //support
      mRotations = new float[] { 
        0f, 45f, -25f, 90f, -45f, 25f };
      mUpgrades = new int[] { 
        DataIndex.UPGRADE_RANDOM, DataIndex.UPGRADE_DEATH, DataIndex.UPGRADE_FAST, DataIndex.UPGRADE_SLOW };
      Debug.Log("---- Start Block Manager ---- Completed");
  	}
  	
  	// Update is called once per frame
  	private void Update() {
      //check for elapsed time
      mTimeBlocks += Time.deltaTime;
      // Time past the interval is discarded on reset, so attempts drift slightly later than every
      // 2 seconds.
      if (mTimeBlocks >= mRespawnBlocks) {

        //check if ball is in play, only respawn when true
        if (GameManager.Instance().IsBallInPlay()) {
          // The timer still resets when the ball is not in play, so one paused interval is
          // skipped, not queued.
          RespawnBlocks();
        }

        //Reset timer
        mTimeBlocks = 0.0f;
      }

      //check for elapsed time
      mTimeUpgrades += Time.deltaTime;
      // Runs on its own timer so blocks and upgrades are attempted independently each interval.
      if (mTimeUpgrades >= mRespawnUpgrades) {

        //check if ball is in play, only respawn when true
        if (GameManager.Instance().IsBallInPlay()) {
          RespawnUpgrades();
        }

        //Reset timer
        mTimeUpgrades = 0.0f;
      }
  	}
  }
}
