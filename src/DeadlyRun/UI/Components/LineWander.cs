/*
 * Moves the object back and forth along its local X axis forever, between its start position and
 * offset units to the right. Each leg takes duration seconds.
 */
namespace DeadlyRun.UI.Components {
    using DG.Tweening;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.Serialization;

    public class LineWander : MonoBehaviour {
        [Range(0f, 2000f)]
        [SerializeField, EditorAssigned]
        private int offset;

        [SerializeField, EditorAssigned]
        private float duration;

        public void Start() {
            float startX = transform.localPosition.x;
            transform.DOLocalMoveX(startX + offset, duration).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
