using System.Collections.Generic;
using Analytics;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Wallet;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The wardrobe: one plate per cloth type lists its simple then premium clothes (defaults left
    /// out). A click buys an unpaid cloth, then wears it, or takes it off when it is already worn;
    /// the costume saves itself and the menu's skeleton is dressed again.
    /// </summary>
    public class CustomizeWindow : Window
    {
        [SerializeField, EditorAssigned] private CustomizePlate platePrefab;
        [SerializeField, EditorAssigned] private CustomizeElement elementPrefab;
        [SerializeField, EditorAssigned] private GameObject plates;

        private readonly List<CustomizeElement> elements = new List<CustomizeElement>();
        private CustomizeElement selected;
        private Skeleton skeleton;

        public void Init(Skeleton skeleton)
        {
            this.skeleton = skeleton;

            var config = AppConfig.ClothesConfig;
            for (var type = ClothType.Hat; type <= ClothType.Back; type++)
            {
                var plate = Instantiate(platePrefab, plates.transform, false);
                foreach (var premium in new[] { false, true })
                {
                    foreach (var id in config.ClothesIdsByType(type, premium))
                    {
                        plate.Place(CreateElement(config.ClothById(id)));
                    }
                }
            }
        }

        private CustomizeElement CreateElement(ClothData cloth)
        {
            var element = Instantiate(elementPrefab);
            element.Init(cloth);
            // A closed cloth shows its lock instead of a price until a reward opens it.
            if (!cloth.IsOpened)
            {
                element.Lock();
            }

            if (IsWorn(cloth))
            {
                element.DressUp();
            }

            element.LoadIcon();
            element.ElementClicked += OnElementClicked;
            elements.Add(element);
            return element;
        }

        private static bool IsWorn(ClothData cloth) =>
            Profile.Costume.HasClothOfType(cloth.clothType) && Profile.Costume.GetWearedCloth(cloth.clothType) == cloth.id;

        private void OnElementClicked(CustomizeElement element)
        {
            if (selected != null)
            {
                selected.Deselect();
            }

            selected = element;
            element.Select();
            if (element.Locked)
            {
                return;
            }

            var cloth = element.Cloth;
            if (!cloth.Model.IsPurchased)
            {
                // Not enough money leaves the cloth as it is; the wallet opens the bank.
                if (Profile.Wallet.BuyCloth(cloth.id) != BuyResult.Successful)
                {
                    return;
                }

                An.ClothesBuy(cloth.id, cloth.PremiumType);
                element.RemovePrice();
            }

            var costume = Profile.Costume;
            if (IsWorn(cloth))
            {
                costume.TakeOff(cloth);
                element.TakeOff();
                An.ClothesUnfitManual(cloth.id, cloth.PremiumType, cloth.clothType);
            }
            else
            {
                // The cloth worn before of that type comes off its hanger.
                elements.Find(other => other.Cloth.clothType == cloth.clothType && IsWorn(other.Cloth))?.TakeOff();
                costume.Wear(cloth);
                element.DressUp();
                An.ClothesFitManual(cloth.id, cloth.PremiumType, cloth.clothType);
            }

            costume.UpdateView(skeleton);
        }
    }
}
