/*
 * Loads the named scene additively on top of those already loaded, and holds the queue's
 * foreground slot until loading completes.
 */
using System.Collections;
using System.Security.Principal;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.Queue.Commands.Game {
    public class LoadStageCommand : SimpleCommand
    {
        private string levelName;

        public LoadStageCommand(string levelName)
        {
            this.levelName = levelName;
        }

        public override IEnumerator Update()
        {
            var async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
            // Yields once per frame; the routine finishing, not IsOver, is what ends the command.
            while (!async.isDone)
            {
                yield return null;
            }
        }
    }
}
