using JetBrains.Annotations;
using UnityEngine;

public class FishSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource startSound;
    [SerializeField, EditorAssigned] AudioSource incomingSound;

    /// <summary>
    /// The throw, heard when the fish leaves its owner.
    /// </summary>
    public void PlayStart() {
        startSound.Play();
    }

    /// <summary>
    /// The fish coming down on its target.
    /// </summary>
    public void PlayIncoming() {
        incomingSound.Play();
    }
}
