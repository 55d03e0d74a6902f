/*
 * Plays the wear or take-off sound on request, each from its own AudioSource assigned in the
 * editor.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class WearTakeOffSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource wearSound;
    [SerializeField, EditorAssigned] AudioSource takeOffSound;

    bool playedIncoming;

    public void PlayWear() {
        wearSound.Play();
    }

    public void PlayTakeOff() {
        takeOffSound.Play();
    }
}
