/*
 * Shows or hides the joint's editor-assigned skin object; each call does nothing when the skin
 * field holds null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    public class SkeletonJoint : MonoBehaviour
    {
        [SerializeField, UsedImplicitly, EditorAssigned] private GameObject skin;

        public void HideSkin()
        {
            skin?.SetActive(false);
        }

        public void RestoreSkin()
        {
            skin?.SetActive(true);
        }
    }
}
