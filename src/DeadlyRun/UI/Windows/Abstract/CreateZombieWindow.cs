/*
 * Lets the player name their zombie and randomize its head, skin and clothes on a skeleton. Init
 * must run first: it fills the name from the profile, mirrors edits into a preview text, and
 * starts an endless caret blink that OnDestroy kills. Info hides this window and opens a
 * ConnectFacebookWindow modal, which brings it back through Restore (Show). The next action writes
 * the name and costume to the profile and marks the zombie-creation tutorial step complete.
 */
using Analytics;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Clothes;
using JetBrains.Annotations;
using System.Linq;
using DeadlyRun.Configs;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class CreateZombieWindow : FacebookWindow
    {
        [SerializeField, EditorAssigned] private GameObject caret;
        private Tween caretTween;
        [SerializeField, EditorAssigned] private GameObject fbButtons;
        [SerializeField, EditorAssigned] private InputField nameField;
        [SerializeField, EditorAssigned] private ConnectFacebookWindow prefab;

        private Skeleton skeleton;
        [SerializeField, EditorAssigned] private Text textView;

        public void Init(Skeleton skeleton)
        {
            this.skeleton = skeleton;

            var playerName = Profile.Data.Name;
            nameField.text = playerName;
            textView.text = playerName;

            nameField.onValueChanged.AddListener(OnTextFieldUpdated);
            // The delayed call toggles the caret every 0.5 s and loops forever because of
            // SetLoops(-1); the true argument makes it ignore time scale.
            caretTween = DOVirtual.DelayedCall(0.5f, () => { caret.SetActive(!caret.activeSelf); }, true)
                                  .SetLoops(-1);
            An.TutorialFlow(TutorialPart.BackToMenu);
        }

        /// <summary>
        /// Reads nameField.text instead of the argument; both hold the same value when called from
        /// onValueChanged.
        /// </summary>
        private void OnTextFieldUpdated(string text) => textView.text = nameField.text;

        protected override void UpdateName(string text)
        {
            base.UpdateName(text);
            // Setting the field's text raises onValueChanged, so the preview text is updated by
            // the listener as well.
            nameField.text = text;
        }

        public override void DisableConnectButton() => fbButtons.gameObject.SetActive(false);

        public override void Restore()
        {
            Debug.Log("Restore zomie wndw");
            Show();
        }

        [UsedImplicitly]
        public void RandomizeHead() => Profile.Costume.RandomHead(skeleton);

        [UsedImplicitly]
        public void RandomizeSkin() => Profile.Costume.RandomSkin(skeleton);

        [UsedImplicitly]
        public void RandomizeClothes()
        {
            var costume = Profile.Costume;
            costume.Clear();
            // Each random id is looked up with Find, which yields the first cloth with that id or
            // null. The whole costume is rebuilt before DressUp applies it to the skeleton.
            Profile.Inventory.RandomCostume(costume.CostumeIds)
                   .Select(id => AppConfig.ClothesConfig.clothes.Find(cloth => cloth.id == id))
                   .ToList()
                   .ForEach(cloth => costume.Wear(cloth));
            costume.DressUp(skeleton);
        }

        [UsedImplicitly]
        public void ConnectToFb() => Connect();

        [UsedImplicitly]
        public void Info()
        {
            // Hidden rather than closed so the modal can call Restore to show it again.
            Hide();
            var window = UIBuilder.CreateWindow(prefab, "ModalWindows");
            window.Init(this);
        }

        [UsedImplicitly]
        public void OnDestroy() => caretTween.Kill();

        protected override void InternalNextAction()
        {
            // The name is saved first, then the costume through a cast that throws unless
            // Profile.Costume is an AutoSaveCostume, then the tutorial step, and finally the
            // default clothes removal with the current costume ids.
            Profile.Data.UpdateName(nameField.text);
            ((AutoSaveCostume) Profile.Costume).Save();
            Profile.Tutorial.CompleteZombieCreation();
            Profile.Inventory.RemoveDefaultClothes(Profile.Costume.CostumeIds);
        }
    }
}
