using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class UfoSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource startSound;
    [SerializeField, EditorAssigned] AudioSource continuousSound;
    [SerializeField, EditorAssigned] AudioSource catchSound;
    [SerializeField, EditorAssigned] AudioSource awaySound;

    // The inspector volume of the loop, taken before any fade changes it.
    float originalContinuousSoundVolume;
    Tween fadeIn;

    void Awake() {
        originalContinuousSoundVolume = continuousSound.volume;
    }

    public void PlayStart() {
        startSound.Play();
        // The loop starts 2.1 s after the start sound, fading in over 0.5 s.
        float delay = 2.1f;
        fadeIn = DOVirtual.Float(0f, originalContinuousSoundVolume, .5f, value => continuousSound.volume = value).SetDelay(delay);
        continuousSound.PlayDelayed(delay);
    }

    public void PlayCatch() {
        // Fades from the current volume, and stops a fade-in still to come or under way, so a
        // catch before or during the fade-in still ends at zero.
        fadeIn?.Kill();
        DOVirtual.Float(continuousSound.volume, 0f, .3f, value => continuousSound.volume = value);
        catchSound.Play();
    }

    public void PlayAway() {
        // Same fade as a catch; the loop source keeps playing, only silenced.
        fadeIn?.Kill();
        DOVirtual.Float(continuousSound.volume, 0f, .3f, value => continuousSound.volume = value);
        awaySound.Play();
    }
}
