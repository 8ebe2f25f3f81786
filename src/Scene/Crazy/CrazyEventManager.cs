using soltenor;
using soltenor.Scene;
using UnityEngine;

namespace soltenor.Scene.Crazy {
  /// <summary>
  /// UI event handlers for the crazy scene's help window and sounds.
  /// </summary>
  public class CrazyEventManager : MonoBehaviour {
    public GameObject HelpWindow;

    /// <summary>
    /// Event to play a specific sound, when sound is SOUND_NONE (0) a random sound will play.
    /// </summary>
    public void PlaySound(int sound) {
      //check for a random sound
      if (sound == DataIndex.SOUND_NONE) {
        //grab a random sound between upgrades [Death, Fast and Slow]
        sound = Random.Range(DataIndex.SOUND_UPGRADE_DEATH, DataIndex.SOUND_UPGRADE_FAST + 1);

        Debug.Log("Sound: " + sound);
      }
      MusicManager.Instance().PlaySound(sound);
    }

    /// <summary>
    /// Closes the help window, and start the crazy game.
    /// </summary>
    public void StartGame() {
      //disable help window
      HelpWindow.SetActive(false);

      //start game
      GameManager.Instance().Restart();

      // The game is restarted before the scene music starts.
      MusicManager.Instance().EnterScene(DataIndex.SCENE_CRAZY);
    }
  }
}
