using System;
using System.Collections.Generic;
using Base.Store;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Saves;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Social;
using DeadlyRun.UI;
using DeadlyRun.UI.Game;
using UnityEngine;
using Utils;
using Object = UnityEngine.Object;

namespace DeadlyRun
{
    /// <summary>
    /// The game's root, living in the Loading scene and kept across scenes. It creates the global
    /// singletons that nothing else creates, keeps the ones that register with it, and on a soft
    /// reset (the Loading scene loaded again) brings back the ones that were destroyed.
    /// </summary>
    public class AppController : MonoBehaviour
    {
        /// <summary>
        /// Creation order matters: the coroutine runner and the saves come before the parts that
        /// load from them, and the internet check before the profile.
        /// </summary>
        private static readonly Type[] GlobalSingletons =
        {
            typeof(Coroutiner),
            typeof(SaveController),
            typeof(RunTimeConfig),
            typeof(L10n),
            typeof(MixerSettings),
            typeof(Fader),
            typeof(InternetChecker),
            typeof(Profile),
            typeof(LevelLoader),
            typeof(Store),
            typeof(Icons),
            typeof(ZombieSkin),
            typeof(FacebookController),
        };

        private static readonly List<ISingleton> singletons = new List<ISingleton>();

        public static AppController Instance { get; private set; }

        /// <summary>
        /// True once the Loading scene has been loaded again while the game was running.
        /// </summary>
        public static bool SoftResetExecuted { get; private set; }

        public static void RegisterSingleton(ISingleton singleton)
        {
            singletons.Add(singleton);
        }

        [JetBrains.Annotations.UsedImplicitly]
        private void Awake()
        {
            if (Instance != null)
            {
                // The Loading scene came back: the surviving root restores what was destroyed.
                SoftResetExecuted = true;
                Instance.RestoreSingletons();
                Destroy(gameObject);
                return;
            }

            Instance = this;
            SoftResetExecuted = false;
            singletons.Clear();
            DontDestroyOnLoad(gameObject);
            CreateSingletons();
        }

        [JetBrains.Annotations.UsedImplicitly]
        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void RestoreSingletons()
        {
            foreach (var singleton in singletons.ToArray())
            {
                if (singleton as Object == null)
                {
                    singleton.RemoveInstanceReference();
                    singletons.Remove(singleton);
                }
            }
            CreateSingletons();
        }

        private static void CreateSingletons()
        {
            foreach (var type in GlobalSingletons)
            {
                var instance = type.BaseType?.GetProperty("Instance")?.GetValue(null) as Object;
                if (instance == null)
                {
                    new GameObject(type.Name).AddComponent(type);
                }
            }
        }
    }
}
