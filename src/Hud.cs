/*
 * HUD panel, tagged with a HudType, that hides by sliding 500 units up and shows by sliding 500
 * units back down.
 */
using DG.Tweening;
using UnityEngine;

public class Hud : MonoBehaviour {
    [SerializeField] private HudType hudType;
    public HudType HudType => hudType;

    public virtual void Hide( bool rightNow = false ) {
        // Completing any running tween first puts the panel at that tween's end, so the relative
        // 500-unit move starts from a settled position.
        transform.DOKill( true );
        if ( rightNow ) {
            transform.DOLocalMoveY( 500f, 0 ).OnComplete( () => gameObject.SetActive( false ) ).SetRelative( true );
        } else {
            transform.DOLocalMoveY( 500f, 0.7f ).OnComplete( () => gameObject.SetActive( false ) ).SetRelative( true ).SetEase( Ease.OutCubic );
        }
    }

    public void Show() {
        transform.DOKill( true );
        gameObject.SetActive( true );
        transform.DOLocalMoveY( -500f, 0.7f ).SetRelative( true ).SetEase( Ease.OutCubic );
    }
}
