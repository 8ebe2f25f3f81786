using UnityEngine;

namespace soltenor.Scene.Credit {
  public class CreditGameManager : MonoBehaviour {

    /// <summary>
    /// Seconds before the credits close the game on their own.
    /// </summary>
    private float mTimer, mTime2Quit = 4f;

    private void Awake() {
      mTimer = 0f;
    }

    // Update is called once per frame
    private void Update() {
      //check for escape key
      if (Input.GetButton("Cancel")) {
        Debug.Log("Escape key pressed. Quit game.");
        //quit game
        Application.Quit();
      }

      //check for elapsed time
      if (mTimer > mTime2Quit) {
        Debug.Log("Quit game");
        //quit game
        Application.Quit();
      }

      //increase elapsed time
      mTimer += Time.deltaTime;
    }
  }
}
