/*
 * A short quest pop-up. Init parents the window under the given canvas, fills its text from
 * Describe, shows it, and closes it after four seconds through DOTween's delayed call.
 */
namespace DeadlyRun.UI.Windows.Quests
{
    using Abstract;
    using DeadlyRun.Quests;
    using DG.Tweening;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    public class QuestPopUpWindow : Window
    {
        [EditorAssigned]
        [SerializeField]
        private Text text;

        [EditorAssigned]
        [SerializeField]
        private Color32 firstHighlightColor;

        [EditorAssigned]
        [SerializeField]
        private Color32 secondHighlightColor;

        public void Init(Quest quest, Transform canvas)
        {
            transform.SetParent(canvas,false);
            text.text = Describe(quest, firstHighlightColor, secondHighlightColor);

            Show();

            DOVirtual.DelayedCall(4f, Close);
        }

        /// <summary>
        /// The quest's localized description with its numbers in the given highlight colors.
        /// </summary>
        public static string Describe(Quest quest, Color32 firstHighlightColor, Color32 secondHighlightColor)
        {
            // Formats the color as lowercase RGBA hex; for example, (255, 128, 0, 255) becomes
            // #ff8000ff.
            var firstColor = string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}",
                firstHighlightColor.r, firstHighlightColor.g, firstHighlightColor.b, firstHighlightColor.a);

            var secondColor = string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}",
                secondHighlightColor.r, secondHighlightColor.g, secondHighlightColor.b, secondHighlightColor.a);

            // The description is a format string that gets N at {0}, the first color at {1}, the
            // second parameter at {2} and the second color at {3}.
            return L10n.LocalizeFormat(quest.FullDescription, quest.N, firstColor, quest.SecondParam, secondColor);
        }
    }
}
