/*
 * Turns a trigger hit on the wall named WallRight into a left-player score, and on WallLeft into a
 * right-player score.
 */
using UnityEngine;

namespace soltenor {
  public class ScoreDetection : MonoBehaviour {
    /// <summary>
    /// The check uses this wall's own name, not the collider's; a differently named object scores
    /// nothing.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
      //check for right or light wall
      if (name == "WallRight") {
        GameManager.Instance().TriggerLeftScore();
      }
      else if (name == "WallLeft") {
        GameManager.Instance().TriggerRightScore();
      }
    }
  }
}
