/*
 * Shows one booster type as a menu toggle. Start fills in the name and the first effect's text,
 * then shows either a grey bottle or a filled potion view, based on stock and the game mode's
 * infinite-boosters flag. OnClick works at most once while active. It empties the potion, applies
 * every effect to the local player's values, takes one booster from the chest unless boosters are
 * infinite, and saves the inventory.
 */
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using static DeadlyRun.Core.Players.Profile;

namespace DeadlyRun.UI.Components.Views
{
    public class BoosterToggle : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private BoosterType boosterType;

        [SerializeField, EditorAssigned]
        private Transform viewParent;

        [SerializeField, EditorAssigned]
        private Text boosterName;

        [SerializeField, EditorAssigned]
        private Text effect;

        [SerializeField, EditorAssigned]
        private GameObject greyBottle;

        [SerializeField, EditorAssigned]
        private Color disabledColor;

        private bool active;
        private PotionView view;
        private Booster booster;

        [UsedImplicitly]
        public void Start()
        {
            var boostersAmount = Inventory.Chest.GetBoosterAmounts(boosterType);

            boosterName.gameObject.SetActive(true);
            boosterName.text = boosterType.ToString();

            effect.gameObject.SetActive(true);
            booster = Booster.CreateByType(boosterType);
            // Only the first effect is shown, so a booster is assumed to have at least one effect.
            effect.text = booster.Effects[0].FormattedValue;

            // The toggle is disabled only when stock is zero and the mode is finite; with zero
            // stock in infinite mode it is still usable.
            if (boostersAmount == 0 && !GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.InfiniteBoosters) {
                greyBottle.SetActive(true);
                boosterName.color = effect.color = disabledColor;
            }
            else {
                // The toggle becomes active only on this branch, so a greyed toggle ignores clicks
                // and its view stays null.
                active = true;
                view = Icons.GetBoosterView(boosterType);
                // Passing false keeps the view's local layout under the new parent, and making it
                // the first sibling draws it behind the other children.
                view.transform.SetParent(viewParent, false);
                view.transform.SetAsFirstSibling();
                boosterName.color = effect.color = Color.white;
            }
        }

        [UsedImplicitly]
        public void OnClick()
        {
            if (!active) {
                return;
            }
            // The flag is cleared before the effects are applied so a second click cannot apply
            // them again; the toggle stays spent for the rest of its life.
            active = false;
            view.Empty();
            PlayerValues values = LocalPlayerValues;
            foreach (var effect in booster.Effects) {
                values.ActivateEffect(effect);
            }
            if (!GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.InfiniteBoosters)
            {
                Inventory.Chest.DecrementOrRemove(boosterType);
            }
            // The inventory is saved even in infinite mode, when nothing was removed.
            Inventory.Save();
            gameObject.DoPunch(1.3f, 0.2f);
        }
    }
}
