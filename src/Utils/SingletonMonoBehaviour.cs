using UnityEngine;

namespace Utils
{
    /// <summary>
    /// A singleton bound to its scene: the instance is set on Awake and cleared when it is
    /// destroyed with the scene, unlike the global GameGlobalMonoBehaviour.
    /// </summary>
    public class SingletonMonoBehaviour<TSelf> : MonoBehaviour
        where TSelf : SingletonMonoBehaviour<TSelf>
    {
        public static TSelf Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (TSelf) this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
