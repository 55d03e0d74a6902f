using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class TobascoSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource startSound;
    [SerializeField, EditorAssigned] AudioSource continuousSound;

    // The inspector volume is the peak of the fade-in and the start of the fade-out; it is taken
    // before any fade changes it.
    float originalContinuousSoundVolume;

    void Awake() {
        originalContinuousSoundVolume = continuousSound.volume;
    }

    public void PlayStart() {
        startSound.Play();
        float delay = .3f;
        DOVirtual.Float(0f, originalContinuousSoundVolume, .2f, value => {
            // Guards against the source being destroyed before the delayed tween runs.
            if (continuousSound) continuousSound.volume = value;
        }).SetDelay(delay);
        DOVirtual.Float(originalContinuousSoundVolume, 0f, .5f, value => {
            // Fade-out starts 2 s after the delay, about 1.8 s after the fade-in ends.
            if (continuousSound) continuousSound.volume = value;
        }).SetDelay(delay + 2);
        continuousSound.PlayDelayed(delay);
    }
}
