using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    public class DiscoBallImage : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private DiscoSound sound;
        [SerializeField, EditorAssigned] private float bottomYPosition;
        /// <summary>
        /// Read at each use, not in a field initializer, where the engine forbids screen queries.
        /// </summary>
        private float topYPosition => Screen.height;
        private Tween rise;

        public void Show(float duration)
        {
            // A rise still running is completed first, so its end hides the image and the drop runs
            // again. The drop-in animation runs only when the image is hidden; repeat calls just
            // extend the sound.
            rise?.Kill(true);
            if (!gameObject.activeSelf)
            {
                transform.DOKill(true);
                transform.localPosition = new Vector3(0, topYPosition, 0);
                gameObject.SetActive(true);
                transform.DOLocalMoveY(bottomYPosition, 1f);
            }
            sound.PlayFor(duration);
        }

        public void Hide()
        {
            // DOKill(true) completes any running tween first, so an unfinished drop snaps into
            // place before the rise starts.
            transform.DOKill(true);
            rise = transform.DOLocalMoveY(topYPosition, 1f).OnComplete(
                () => { gameObject.SetActive(false); });
        }
    }
}
