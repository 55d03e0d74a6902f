/*
 * Full-screen cover singleton: FadeOut brings a canvas group up to opaque while it animates a
 * loading label and fades the audio. FadeIn takes it back to transparent and then deactivates the
 * fader, so the cover stays on screen from a FadeOut until the next FadeIn.
 */
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class Fader : GameGlobalMonoBehaviour<Fader> {
    [SerializeField] [EditorAssigned] private CanvasGroup cg;
    [SerializeField] [EditorAssigned] private Image       splash;
    [SerializeField] [EditorAssigned] private Text loadingText;
    
    public static void FadeOut() { FadeOut( () => { } ); }

    public static void RemoveSplash() {
        Instance.splash.gameObject.SetActive( false );
    }

    public static void ActivateSplash() {
        Instance.splash.gameObject.SetActive( true );
    }

    public static void FadeOut( [NotNull] System.Action onComplete ) {
        // An alpha this high counts as already covered, so the callback runs at once and no second
        // fade starts.
        if ( Instance.cg.alpha > 0.95f ) {
            onComplete();
            return;
        }

        Instance.gameObject.SetActive( true );
        Instance.StartCoroutine( Instance.LoadingSequence() );
        Instance.cg.alpha = 0f;
        float duration = 0.4f;
        DOTween.To( () => Instance.cg.alpha, value => Instance.cg.alpha = value, 1f, duration ).
            OnComplete( () => onComplete.Invoke() );

        // The audio fades over the same 0.4 s as the picture.
        MixerSettings.Instance.FadeOut( duration );
    }

    /// <summary>
    /// Steps the label through zero to three trailing dots, 0.1 s per step, so one cycle takes 0.4
    /// s. It loops until the object is deactivated.
    /// </summary>
    private System.Collections.IEnumerator LoadingSequence() {
        string loading = L10n.Localize("Loading");
        while ( true ) {
            loadingText.text = loading;

            yield return new WaitForSeconds( 0.1f );
            loadingText.text = loading + ".";
            yield return new WaitForSeconds( 0.1f );
            loadingText.text = loading + "..";
            yield return new WaitForSeconds( 0.1f );
            loadingText.text = loading + "...";
            yield return new WaitForSeconds( 0.1f );
        }
    }

    public static void FadeIn() { FadeIn( () => { } ); }

    public static void FadeIn( [NotNull] System.Action onComplete ) {
        // The fade always starts from fully opaque, whatever the current alpha, and lasts 0.8 s.
        Instance.cg.alpha = 1f;

        float duration = .8f;
        DOTween.To( () => Instance.cg.alpha, value => Instance.cg.alpha = value, 0f, duration ).
            OnComplete( () => {
                Instance.StopCoroutine( Instance.LoadingSequence() );
                Instance.gameObject.SetActive( false );
                onComplete?.Invoke();
            } );
    }
}
