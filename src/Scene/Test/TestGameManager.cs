using soltenor;
using soltenor.Scene.Crazy;

namespace soltenor.Scene.Test {
  /// <summary>
  /// Test scene variant: resume clears only blocks and leaves upgrades in place.
  /// </summary>
  public class TestGameManager : GameManager {

    //Cleanup blocks
    protected override void Resume() {
      BlockManager.Instance().CleanBlocks();
      base.Resume();
    }

    //Start
    protected override void Start() {
      //call base start
      base.Start();

      //Setup Crazy game
      SetupGame("Test Game", true);
    }

    //Update 
    protected override void Update() {
      //call base update
      base.Update();
    }
  }
}
