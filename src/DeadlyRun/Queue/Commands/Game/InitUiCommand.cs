/*
 * Starts game UI setup by calling Subscribe on the game scene controller, which the queue injects
 * through GameCommand before Start runs.
 */
using DeadlyRun.Queue.Commands;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DeadlyRun.Queue.Commands.Game {
    public class InitUiCommand : GameCommand
    {
        private readonly GameObject backgroundPrefab;

        public InitUiCommand(GameObject backgroundPrefab)
        {
            this.backgroundPrefab = backgroundPrefab;
        }

        public override void Start() {
            GameController.Subscribe();
        }
    }
}
