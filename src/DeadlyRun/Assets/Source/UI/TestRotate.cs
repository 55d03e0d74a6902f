/*
 * Spins this object endlessly around its z axis at a steady 720 degrees per second, each loop
 * continuing from the last angle.
 */
using DG.Tweening;
using UnityEngine;

namespace DeadlyRun.Assets.Source.UI
{
    public class TestRotate : MonoBehaviour
    {
        public void Start()
        {
            transform.DORotate(Vector3.forward*720f, 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental)
                .SetEase(Ease.Linear);
        }
    }
}
