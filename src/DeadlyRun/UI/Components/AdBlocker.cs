using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The "watch an ad" cover of a weapon slot; Remove shrinks it away once the ad is watched.
    /// </summary>
    public class AdBlocker : MonoBehaviour
    {
        public void Remove()
        {
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
            });
        }
    }
}
