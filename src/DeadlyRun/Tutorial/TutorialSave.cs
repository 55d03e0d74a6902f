/*
 * Defines the three visibility levels for menu buttons and the serializable record that stores
 * tutorial progress under SaveType.Tutorial. PlayerTutorial fills the public fields through the
 * eleven-argument constructor, and ForCloud builds the copy sent to the cloud.
 */
using System;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// Order matters: callers compare levels with &gt; and &lt;, so Hide must stay first.
    /// </summary>
    public enum ShowElementType
    {
        Hide,
        Highlight,
        JustShow
    }
    
    [Serializable]
    public class TutorialSave : ISaveable<TutorialSave>
    {
        public bool PlayedAfterTutorial;
        public ShowElementType ShowQuestsButton;
        public ShowElementType ShowCustomizeButton;
        public ShowElementType ShowBoostersButton;
        public bool ShowBoostersInRace;
        public bool MayExitChestRoom;
        public int RacesDoneIncludingTutorial;
        public DailyRewardState DailyRewardState;
        public bool ZombieCreated;
        public bool TutorialCompleted;
        public bool ArenaTutorialShown;
        
        public SaveType Type => SaveType.Tutorial;
        /// <summary>
        /// The cloud copy records ZombieCreated as true whatever the local value is; every other
        /// field is copied as it stands.
        /// </summary>
        public ISaveable ForCloud() => new TutorialSave(true, TutorialCompleted, ArenaTutorialShown, 
            PlayedAfterTutorial, ShowQuestsButton, ShowCustomizeButton, ShowBoostersButton, 
            ShowBoostersInRace, MayExitChestRoom, RacesDoneIncludingTutorial, DailyRewardState);
        /// <summary>
        /// Leaves every field at its default value (false, Hide or zero), giving the serializer an
        /// instance to fill.
        /// </summary>
        public TutorialSave()
        {
            
        }

        /// <summary>
        /// Parameter order differs from field order, and both call sites pass arguments
        /// positionally, so they must follow this signature.
        /// </summary>
        public TutorialSave(bool zombieCreated, bool tutorialCompleted, bool arenaTutorialShown, bool playedAfterTutorial,
            ShowElementType showQuestsButton, ShowElementType showCustomizeButton, ShowElementType showBoostersButton,
            bool showBoostersInRace, bool mayExitChestRoom, int racesDoneIncludingTutorial, DailyRewardState dailyRewardState)
        {
            ZombieCreated = zombieCreated;
            TutorialCompleted = tutorialCompleted;
            ArenaTutorialShown = arenaTutorialShown;
            PlayedAfterTutorial = playedAfterTutorial;
            ShowQuestsButton = showQuestsButton;
            ShowCustomizeButton = showCustomizeButton;
            ShowBoostersButton = showBoostersButton;
            ShowBoostersInRace = showBoostersInRace;
            MayExitChestRoom = mayExitChestRoom;
            RacesDoneIncludingTutorial = racesDoneIncludingTutorial;
            DailyRewardState = dailyRewardState;
        }
    }
}
