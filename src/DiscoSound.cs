using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class DiscoSound : MonoBehaviour {
    [SerializeField, EditorAssigned] AudioSource music;

    private Tween stopCall;

    /// <summary>
    /// Plays the music for the given seconds; a call while it plays extends it from now on.
    /// </summary>
    public void PlayFor(float duration) {
        if (!music.isPlaying) {
            music.Play();
        }
        stopCall?.Kill();
        stopCall = DOVirtual.DelayedCall(duration, () => {
            // Guards against the source being destroyed before the delayed call runs.
            if (music) music.Stop();
        });
    }
}
