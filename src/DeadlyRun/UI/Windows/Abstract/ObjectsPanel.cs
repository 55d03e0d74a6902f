using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The menu's objects (wardrobe, quest board, booster shelf) with their labels. A label is
    /// highlighted while the window it opens is shown.
    /// </summary>
    public partial class ObjectsPanel : MonoBehaviour
    {
        private const float HighlightScale = 1.2f;
        private const float Duration = 0.3f;

        [SerializeField, EditorAssigned, UsedImplicitly] private GameObject customizeLabel;
        [SerializeField, EditorAssigned, UsedImplicitly] private GameObject questsLabel;
        [SerializeField, EditorAssigned, UsedImplicitly] private GameObject boostersLabel;

        /// <summary>
        /// Shows the panel, growing from nothing; a panel already shown grows again.
        /// </summary>
        public void Appear()
        {
            gameObject.SetActive(true);
            transform.DOKill(true);
            transform.DOScale(Vector3.zero, Duration).From().SetEase(Ease.OutBack);
        }

        public void Highlight(LabelHighlightType type)
        {
            var label = GetLabel(type).transform;
            label.DOKill(true);
            label.DOScale(HighlightScale, Duration).SetEase(Ease.OutBack);
        }

        public void Unhighlight(LabelHighlightType type)
        {
            var label = GetLabel(type).transform;
            label.DOKill(true);
            label.DOScale(1f, Duration);
        }

        private GameObject GetLabel(LabelHighlightType type)
        {
            switch (type)
            {
                case LabelHighlightType.Customize: return customizeLabel;
                case LabelHighlightType.Quests: return questsLabel;
                default: return boostersLabel;
            }
        }
    }
}
