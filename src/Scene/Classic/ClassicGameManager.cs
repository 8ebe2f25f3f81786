using UnityEngine;

namespace soltenor.Scene.Classic
{
    /// <summary>
    /// Class that handles the game manager for the classic scene.
    /// </summary>
    public class ClassicGameManager : GameManager
    {
        protected override void Start()
        {
            // call parent entry.
            base.Start();

            // general setup of the game.
            SetupGame("Classic Game");
        }
    }
}
