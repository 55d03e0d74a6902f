/*
 * Plays the editor-assigned launch audio source when Play is called.
 */
using JetBrains.Annotations;
using UnityEngine;

public class MissileSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource launchSound;

    public void Play() {
        launchSound.Play();
    }
}
