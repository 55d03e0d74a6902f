/*
 * Destroys itself when cheats are disabled in the app config; otherwise each Switch call shows or
 * hides all listed cheat objects together.
 */
namespace DeadlyRun.UI.Components {
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using UnityEngine;

    public class CheatPanelSwitcher : MonoBehaviour {
        [SerializeField] [EditorAssigned] private List<GameObject> cheats;

        private bool cheatsOn;

        public void Awake() {
            if (!AppConfig.CheatsEnabled) {
                Destroy(gameObject);
            }
        }

        public void Switch() {
            // cheatsOn starts false, so the first call shows the cheats.
            cheatsOn = !cheatsOn;
            foreach (GameObject cheat in cheats) {
                cheat.SetActive(cheatsOn);
            }
        }
    }
}
