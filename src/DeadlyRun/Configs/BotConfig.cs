/*
 * Holds bot jump probabilities as plain public floats, along with the JSON file name and a remote
 * location for bot settings.
 */
using UnityEngine;

namespace DeadlyRun.Configs
{
    public class BotConfig
    {
        public const string FileName = "bots.json";
        public const string DROPBOX_LINK = "https://files.example/botconfig.xml?dl=1";
        
        public float jumpOnProbability;
        
        public float jumpOverObstacleProbability;
        
        public float jumpOverPitProbability;

        private static BotConfig instance;
    }
}
