using JetBrains.Annotations;
using UnityEngine;

public class LegoPartSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource hitSound;

    /// <summary>
    /// A brick landing or being stepped on; a new call restarts the clip.
    /// </summary>
    public void Play() {
        hitSound.Play();
    }
}
