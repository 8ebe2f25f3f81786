using soltenor.Scene.Crazy;
using UnityEngine;

namespace soltenor.Scene.Crazy {
  /// <summary>
  /// A pickup carrying one upgrade id; it fires once on contact and expires after 10 to 20 seconds.
  /// </summary>
  public class Upgrade : MonoBehaviour {

    private float mTimeDestruction;
    private float mTime;
    private SpriteRenderer mSprite;
    private int mUpgrade;

    public void SetUpgrade(Sprite sprite, int upgrade) {
      // Needs Awake to have run first so the renderer is cached; Instantiate runs Awake before
      // returning.
      mSprite.sprite = sprite;
      mUpgrade = upgrade;
    }

    private void Awake() {
      //grab the sprite renderer
      mSprite = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Signal when a event occures that whe upgrade was triggered from the left or right player.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
      //check if the event if for the left or right player
      if (other.attachedRigidbody.velocity.x < 0) {
        //Event from the right player
        BlockManager.Instance().TriggerRightUpgrade(mUpgrade);
      }
      else {
        //Event from the left player
        BlockManager.Instance().TriggerLeftUpgrade(mUpgrade);
      }
      //destroy upgrade
      Destroy(gameObject);
    }

    private void Start() {
      // Each upgrade gets its own lifetime so pickups do not all disappear together.
      mTimeDestruction = Random.Range(10f, 20f);
    }

    private void Update() {
      mTime += Time.deltaTime;
      if (mTime >= mTimeDestruction) {
        //destroy the upgrade
        Destroy(gameObject);
      }
  	}
  }
}
