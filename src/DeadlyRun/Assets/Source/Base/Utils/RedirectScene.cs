/*
 * When no object named Global exists in the scene at Start, loads the Loading scene instead;
 * otherwise it does nothing.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.Assets.Source.Base.Utils
{
    public class RedirectScene : MonoBehaviour
    {
        [UsedImplicitly]
        public void Start()
        {
            var global = GameObject.Find("Global");
            if (global == null)
            {
                SceneManager.LoadScene("Loading");
            }
        }
    }
}
