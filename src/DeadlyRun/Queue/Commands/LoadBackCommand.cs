/*
 * Finds the scene's LevelDescriptor and additively loads the scene named by its Location, holding
 * the foreground slot until the load finishes plus one more frame.
 */
using System.Collections;
using DeadlyRun.Levels;
using DeadlyRun.Queue;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.Queue.Commands {
    public class LoadBackCommand : SimpleCommand
    {
        public override IEnumerator Update()
        {
            // With no descriptor in the scene, the next line throws; the queue logs it and ends
            // the command.
            var descriptor = Object.FindObjectOfType<LevelDescriptor>();
            var backasync = SceneManager.LoadSceneAsync(descriptor.Location.ToString(), LoadSceneMode.Additive);
            while (!backasync.isDone)
            {
                yield return null;
            }
            yield return null;
        }
    }
}
