/*
 * Waits Delay seconds, fades the attached sprite to transparent over one second, then destroys the
 * whole game object.
 */
using DG.Tweening;
using UnityEngine;

public class HideAfterTime : MonoBehaviour {
    public float Delay = 0;

    private void Start() {
        GetComponent<SpriteRenderer>()
            .DOFade( 0, 1 )
            .SetEase( Ease.InOutSine )
            .SetDelay( Delay )
            .OnComplete(() => Destroy( gameObject ) );
    }
}
