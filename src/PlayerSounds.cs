using JetBrains.Annotations;
using UnityEngine;

public class PlayerSounds : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource landSound;
    [SerializeField, EditorAssigned] AudioSource fallSound;

    /// <summary>
    /// Feet on a platform: on landing and on pushing off for a jump.
    /// </summary>
    public void PlayLand() {
        landSound.Play();
    }

    /// <summary>
    /// Played by the fall animation state when the zombie goes down.
    /// </summary>
    public void PlayFall() {
        fallSound.Play();
    }
}
