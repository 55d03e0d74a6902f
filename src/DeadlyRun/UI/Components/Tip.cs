/*
 * After delay seconds of unscaled time, fades the canvas group out while moving 100 units up from
 * its current position, then deactivates the object. Range limits the values that can be set in
 * the inspector.
 */
using DG.Tweening;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    [RequireComponent(typeof(CanvasGroup))]
    public class Tip : MonoBehaviour
    {

        [SerializeField, EditorAssigned, Range(3, 15)] private float delay = 5f;
        [SerializeField, EditorAssigned, Range(.5f, 6)] private float duration = 0.5f;

        [UsedImplicitly]
        public void Start()
        {
            DOVirtual.DelayedCall(delay, () =>
            {
                var group = GetComponent<CanvasGroup>();
                group.DoAlpha(0, duration);
                transform.DOLocalMoveY(100, duration).SetRelative(true).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            }, true);
        }
    }
}
