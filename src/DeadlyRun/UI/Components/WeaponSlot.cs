/*
 * A weapon slot with a lock image, an ad blocker and a ball that carries the weapon icon. Show
 * drops the ball in with a bounce. Reset slides the ball down, hides it, and puts it back at its
 * rest height so the next Show starts from the same place.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DeadlyRun.UI.Components
{
    public class WeaponSlot : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Image lockImage;

        [SerializeField, EditorAssigned]
        private Image ball;

        [SerializeField, EditorAssigned]
        private Image icon;

        [SerializeField, EditorAssigned]
        private AdBlocker adBlock;

        public void Unlock()
        {
            lockImage.gameObject.SetActive(false);
        }

        public void ActivateAd()
        {
            adBlock.gameObject.SetActive(true);
        }

        public void AnimateAdBlock()
        {
            adBlock.Remove();
        }

        public void Show(Sprite weapon, float delay)
        {
            // The random duration of 0.8 to 1.2 s keeps several slots from landing in step.
            float speed = Random.Range(0.8f, 1.2f);
            // Finishing any running move first means the position read next is the rest position
            // rather than a point mid-tween.
            ball.transform.DOComplete();
            ball.gameObject.SetActive(true);
            // From() starts the ball 300 units above its rest height and drops it back there.
            ball.transform.DOLocalMoveY(ball.transform.localPosition.y + 300f, speed)
                .From().SetDelay(delay).SetEase(Ease.OutBounce);
            icon.sprite = weapon;
        }

        public void Reset()
        {
            int delta = 200;
            ball.transform.DOComplete();
            ball.transform.DOLocalMoveY(ball.transform.localPosition.y - delta, 0.2f)
                .OnComplete(() => {
                    // The ball moves back up by delta, so its rest height is restored while
                    // hidden; for example, a rest y of 0 drops to -200 and returns to 0.
                    Vector3 p = ball.transform.localPosition;
                    ball.transform.localPosition = new Vector3(p.x, p.y + delta);
                    ball.gameObject.SetActive(false);
                });
        }
    }
}
