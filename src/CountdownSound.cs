using JetBrains.Annotations;
using UnityEngine;

public class CountdownSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource tickSound;
    [SerializeField, EditorAssigned] AudioSource runSound;

    /// <summary>
    /// One count of the countdown.
    /// </summary>
    public void PlayTick() {
        tickSound.Play();
    }

    /// <summary>
    /// The "GO!" at the end of the countdown.
    /// </summary>
    public void PlayRun() {
        runSound.Play();
    }
}
