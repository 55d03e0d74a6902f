using System;
using Base.Configs;
using DeadlyRun.Configs;
using DeadlyRun.Game.Players.Store;

namespace DeadlyRun
{
    /// <summary>
    /// The game's configuration: the data files under Resources/Config, loaded on first use, the
    /// bank's shop items, and the last known internet status.
    /// </summary>
    public static class AppConfig
    {
        private static GameConfig gameConfig;
        private static ClothesConfig clothesConfig;
        private static BotConfig botConfig;

        private static readonly string[] Names =
        {
            "Brainless", "Rotten Rick", "Stinky Sam", "Grumbler", "Bonehead", "Slowpoke", "Crawler", "Mad Molly"
        };

        public static GameConfig GameConfig => gameConfig ?? (gameConfig = FileUtils.LoadFromResources<GameConfig>(GameConfig.FileName));

        public static ClothesConfig ClothesConfig =>
            clothesConfig ?? (clothesConfig = FileUtils.LoadFromResources<ClothesConfig>(ClothesConfig.FileName));

        public static BotConfig BotConfig => botConfig ?? (botConfig = FileUtils.LoadFromResources<BotConfig>(BotConfig.FileName));

        /// <summary>
        /// Clothes a new player finds opened besides the default ones.
        /// </summary>
        public static readonly int[] DefaultClothes = { 2, 10 };

        /// <summary>
        /// The bank's packs: five hard and five soft sizes, one pack for an ad and the energy limit.
        /// </summary>
        public static readonly ShopItem[] ShopItems =
        {
            new ShopItem(ShopItemType.CoinsPackHard, 1) { StoreName = "teeth_pack_1" },
            new ShopItem(ShopItemType.CoinsPackHard, 2) { StoreName = "teeth_pack_2" },
            new ShopItem(ShopItemType.CoinsPackHard, 3) { StoreName = "teeth_pack_3" },
            new ShopItem(ShopItemType.CoinsPackHard, 4) { StoreName = "teeth_pack_4" },
            new ShopItem(ShopItemType.CoinsPackHard, 5) { StoreName = "teeth_pack_5" },
            new ShopItem(ShopItemType.CoinsPackSoft, 1) { StoreName = "coinz_pack_1" },
            new ShopItem(ShopItemType.CoinsPackSoft, 2) { StoreName = "coinz_pack_2" },
            new ShopItem(ShopItemType.CoinsPackSoft, 3) { StoreName = "coinz_pack_3" },
            new ShopItem(ShopItemType.CoinsPackSoft, 4) { StoreName = "coinz_pack_4" },
            new ShopItem(ShopItemType.CoinsPackSoft, 5) { StoreName = "coinz_pack_5" },
            new ShopItem(ShopItemType.CoinsPackForAd, 1) { StoreName = "coinz_for_ad" },
            new ShopItem(ShopItemType.EnergyIncrease) { StoreName = "energy_increase" },
        };

        public static bool CheatsEnabled { get; set; }

        public static bool InternetAvailable { get; set; }

        public static event Action<bool> InternetStatusChanged = delegate { };

        public static void OnInternetStatusChanged(bool available)
        {
            InternetStatusChanged(available);
        }

        public static string RandomName()
        {
            return Names[UnityEngine.Random.Range(0, Names.Length)];
        }
    }
}
