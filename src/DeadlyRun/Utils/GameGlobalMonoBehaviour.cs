/*
 * Base for persistent singletons. The first instance to wake becomes Instance, runs Init, survives
 * scene loads and registers with AppController. Later copies call AwakeAgain on it and then
 * destroy themselves.
 */
using UnityEngine;
using ISingleton = Utils.ISingleton;

namespace DeadlyRun.Utils
{
	public class GameGlobalMonoBehaviour<TSelf> : MonoBehaviour, ISingleton
		where TSelf: GameGlobalMonoBehaviour<TSelf>
	{
		public static TSelf Instance { get; private set; }

		protected void Awake()
		{
			if (Instance == null)
			{
				Instance = (TSelf)this;
				Init();
				DontDestroyOnLoad(gameObject);
				AppController.RegisterSingleton(this);
			}
			else
			{
				Instance.AwakeAgain();
				Destroy(gameObject);
			}
		}

		protected virtual void Init()
		{
		}

		protected virtual void AwakeAgain()
		{
			Debug.Log("Awake again!");
		}

		public virtual void RemoveInstanceReference()
		{
			// Once this is cleared, the next instance to awake takes over as Instance.
			Instance = default(TSelf);
		}
	}
}
