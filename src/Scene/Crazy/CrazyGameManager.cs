using soltenor;
using soltenor.Scene.Crazy;
using UnityEngine;

namespace soltenor.Scene.Crazy {
  public class CrazyGameManager : GameManager {

    //Reset walls and game score
    protected override void Reset() {
      base.Reset();
    }

    //Cleanup blocks
    protected override void Resume() {
      // Blocks and upgrades are cleared before the base resume puts the ball back into play.
      BlockManager.Instance().CleanUp();
      base.Resume();
    }

    //Start
    protected override void Start() {
      //call base start
      base.Start();

      //Setup Crazy game
      SetupGame("Crazy Game", false);
    }

    //Update 
    protected override void Update() {
      //call base update
      base.Update();
    }
  }
}
