/*
 * Tests that the zombie made at the first start persists, and how the customize window buys and
 * wears clothes. Each test starts the game and enters a menu state. It then acts on that window's
 * components and reads the profile's name, costume, wallet and inventory, plus the analytics
 * record. The first test calls Restart before checking, so it sees only what was kept.
 */
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.States;
using DeadlyRun.UI.States.Startup;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 5: the zombie is created on the first start and dressed in the customize window.
    /// </summary>
    public class ZombieTests : EngineTest
    {
        [Fact]
        public void ACreatedZombieIsThereOnTheNextLoad()
        {
            StartGame();
            Enter(new CreateZombieState());
            var window = Assert.IsType<CreateZombieWindow>(MenuFlowController.Instance.CurrentWindow);
            window.GetComponentInChildren<InputField>().text = "Brainy";
            window.RandomizeHead();
            window.RandomizeSkin();
            window.RandomizeClothes();
            // The costume is read after all three randomizations and sorted. The check after
            // Restart sorts too, so it compares ids whatever order they are stored in.
            var costume = Profile.Costume.CostumeIds.OrderBy(id => id).ToList();
            Object.FindObjectOfType<NextButton>().OnClick();
            // Two frames pass after Next before Restart, so the name and costume it saved are what
            // the checks below read back.
            EngineHost.RunFrames(2);

            Restart();
            Assert.True(Profile.Tutorial.ZombieCreated);
            Assert.Equal("Brainy", Profile.Data.Name);
            Assert.Equal(costume, Profile.Costume.CostumeIds.OrderBy(id => id));
            // The skin without art has two colours: a new skin is the other one.
            Assert.Equal(1, Profile.Costume.Color);
            // Default clothes stay in the inventory only while worn.
            foreach (var cloth in AppConfig.ClothesConfig.clothes.Where(cloth => cloth.isDefault))
            {
                // For each default cloth, its id must be in the worn costume exactly when the
                // inventory holds it as opened.
                Assert.Equal(costume.Contains(cloth.id), Profile.Inventory.GetOpenedClothById(cloth.id) != null);
            }
        }

        [Fact]
        public void ABoughtClothIsWornAndLosesItsPriceAndABuyWithoutMoneyChangesNothing()
        {
            StartGame();
            Enter(new CustomizeWindowState());
            var elements = Object.FindObjectOfType<CustomizeWindow>().GetComponentsInChildren<CustomizeElement>();
            // Both opened for a new player, neither paid for.
            var hat = elements.Single(element => element.Cloth.id == AppConfig.DefaultClothes[0]);
            var pants = elements.Single(element => element.Cloth.id == AppConfig.DefaultClothes[1]);
            // Taken before any tap, so the buy is checked against the starting balance and not a
            // fixed amount.
            var coins = Profile.Wallet.GetAmount(CurrencyType.CoinZ);
            // Each open cell shows its own price, until it is paid.
            PriceGroup Price(CustomizeElement element) => element.GetComponentInChildren<PriceGroup>(true);
            Assert.Equal(hat.Cloth.Model.Price.ToString(), Price(hat).GetComponentInChildren<Text>().text);
            Assert.Equal(pants.Cloth.Model.Price.ToString(), Price(pants).GetComponentInChildren<Text>().text);

            hat.OnClick();
            // The balance falls by exactly the price. For example, a 100-coin hat bought with 500
            // coins leaves 400.
            Assert.Equal(coins - hat.Cloth.Model.Price, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.True(hat.Cloth.Model.IsPurchased);
            Assert.Equal(hat.Cloth.id, Profile.Costume.GetWearedCloth(ClothType.Hat));
            // Only the paid hat hides its price; the unpaid pants still show theirs.
            Assert.False(Price(hat).gameObject.activeSelf);
            Assert.True(Price(pants).gameObject.activeSelf);
            // A second tap takes it off, which analytics hears as an unfit, not a fit.
            hat.OnClick();
            // Zero here means no hat is worn.
            Assert.Equal(0, Profile.Costume.GetWearedCloth(ClothType.Hat));
            Assert.Equal("da_clothes_unfit_manual", UnityEngine.Analytics.Analytics.Recorded.Last().Key);

            // Adds minus the whole balance, which empties the wallet to zero before the pants are
            // tapped.
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, -Profile.Wallet.GetAmount(CurrencyType.CoinZ), Analytics.CurrencyItemType.Cheat);
            // The pants worn before the tap, so the check can show the failed buy left them on.
            var worn = Profile.Costume.GetWearedCloth(pants.Cloth.clothType);
            pants.OnClick();
            Assert.Equal(0, Profile.Wallet.GetAmount(CurrencyType.CoinZ));
            Assert.False(pants.Cloth.Model.IsPurchased);
            Assert.Equal(worn, Profile.Costume.GetWearedCloth(pants.Cloth.clothType));
            // With no coins, the tap sets the menu animator's CoinsBankClicked trigger in place of
            // a purchase.
            Assert.True(MenuSceneController.Instance.MenuAnimator.IsTriggerSet("CoinsBankClicked"));
        }
    }
}
