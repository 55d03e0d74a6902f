/*
 * Tracks the player's onboarding progress and how each menu button is shown: hidden, highlighted
 * or plainly shown. The state is loaded once from the cloud save, and the whole of it is written
 * back after every change. Load awaits the stored TutorialSave and copies its fields. Each mutator
 * then sets a flag or level and calls Save, which packs every field into a new TutorialSave.
 * StartRace drives the unlocks: once the tutorial is completed, each race start raises a counter
 * that reveals buttons step by step, and several read-only properties are computed from that
 * counter.
 */
using System.Threading.Tasks;
using Analytics;
using DeadlyRun.Core.Players.Saves;

namespace DeadlyRun.Tutorial
{
    public class PlayerTutorial
    {
        public bool TutorialCompleted { get; private set; }
        public bool ZombieCreated { get; private set; }
        public bool ArenaTutorialShown { get; private set; }

        public bool PlayedAfterTutorial { get; private set; }

        public int RacesDoneIncludingTutorial { get; private set; }

        public DailyRewardState DailyRewardState { get; private set; }

        public ShowElementType ShowQuestsButton = ShowElementType.Hide;
        public ShowElementType ShowCustomizeButton = ShowElementType.Hide;
        public ShowElementType ShowBoostersButton = ShowElementType.Hide;
        /// <summary>
        /// Both Highlight and JustShow count as shown, because the enum declares Hide first.
        /// </summary>
        public bool ShowBoostersInRace => ShowBoostersButton > ShowElementType.Hide;
        public bool MayExitChestRoom = false;

        /// <summary>
        /// True for counter values 0 and 1, that is before and during the first race counted after
        /// the tutorial is completed.
        /// </summary>
        public bool ShowRerollTip => RacesDoneIncludingTutorial < 2;
        public bool AnimatePlayButton => RacesDoneIncludingTutorial < 2;
        public bool IsTutorialRace => RacesDoneIncludingTutorial == 1;

        public static async Task<PlayerTutorial> Load()
        {
            var save = await SaveController.TryLoadFromCloud<TutorialSave>(SaveType.Tutorial);
            // ShowBoostersInRace is not copied back because it is computed from
            // ShowBoostersButton.
            return new PlayerTutorial
            {
                ZombieCreated = save.ZombieCreated,
                TutorialCompleted = save.TutorialCompleted,
                ArenaTutorialShown = save.ArenaTutorialShown,
                PlayedAfterTutorial = save.PlayedAfterTutorial,
                ShowQuestsButton = save.ShowQuestsButton,
                ShowBoostersButton = save.ShowBoostersButton,
                ShowCustomizeButton = save.ShowCustomizeButton,
                MayExitChestRoom = save.MayExitChestRoom,
                RacesDoneIncludingTutorial = save.RacesDoneIncludingTutorial,
                DailyRewardState = save.DailyRewardState
            };
        }

        /// <summary>
        /// Marks the tutorial done but clears the zombie and arena flags, unlike
        /// CompleteTutorialRace, which only sets TutorialCompleted.
        /// </summary>
        public void SkipTutorialRace()
        {
            TutorialCompleted = true;
            ZombieCreated = false;
            ArenaTutorialShown = false;
            Save();
        }

        public void CompleteTutorialRace()
        {
            TutorialCompleted = true;
            Save();
        }

        public void OnArenaTutorialShown()
        {
            ArenaTutorialShown = true;
            Save();
        }

        public void CompleteZombieCreation()
        {
            An.TutorialFlow(TutorialPart.ZombieCreated);
            ZombieCreated = true;
            Save();
        }

        public void PlayAfterTutorial()
        {
            // Makes the call idempotent, so the Played analytics event and the save happen only on
            // the first call.
            if (PlayedAfterTutorial) return;

            An.TutorialFlow(TutorialPart.Played);
            PlayedAfterTutorial = true;
            Save();
        }

        public void Save()
        {
            // Arguments are positional and must follow the TutorialSave constructor's order;
            // ShowBoostersInRace is stored as its computed value.
            SaveController.Save(new TutorialSave(ZombieCreated, TutorialCompleted, ArenaTutorialShown, 
                PlayedAfterTutorial, ShowQuestsButton, ShowCustomizeButton, ShowBoostersButton, 
                ShowBoostersInRace, MayExitChestRoom, RacesDoneIncludingTutorial, DailyRewardState), true);
        }

        public void StartRace()
        {
            // Races started before the tutorial is completed are not counted and change nothing.
            if (!TutorialCompleted) return;
            RacesDoneIncludingTutorial++;
            // The checks are cumulative, so later counts reapply earlier levels before raising
            // them. At count 4, for example, customize ends as JustShow, boosters as JustShow and
            // quests as Highlight.
            if (RacesDoneIncludingTutorial >= 1) ShowCustomizeButton = ShowElementType.Highlight;
            if (RacesDoneIncludingTutorial >= 2)
            {
                // Relies on enum order to only raise the reward state, so a state already past
                // TutorialReward is kept.
                if (DailyRewardState < DailyRewardState.TutorialReward)
                    DailyRewardState = DailyRewardState.TutorialReward;
                ShowCustomizeButton = ShowElementType.JustShow;
            }
            if (RacesDoneIncludingTutorial >= 3)
            {
                ShowCustomizeButton = ShowElementType.JustShow;
                ShowBoostersButton = ShowElementType.Highlight;
            }
            if (RacesDoneIncludingTutorial >= 4)
            {
                ShowBoostersButton = ShowElementType.JustShow;
                ShowQuestsButton = ShowElementType.Highlight;
            }
            // Equality rather than >= grants the single ticket only on the fifth counted race.
            if (RacesDoneIncludingTutorial == 5)
            {
                DeadlyRun.Core.Players.Profile.Inventory.UpdateTickets(1);
            }
            if (RacesDoneIncludingTutorial >= 5)
                ShowQuestsButton = ShowElementType.JustShow;
            Save();
        }

        /// <summary>
        /// A click drops the highlight to JustShow and persists it at once.
        /// </summary>
        public void QuestButtonClick()
        {
            ShowQuestsButton = ShowElementType.JustShow;
            Save();
        }

        public void CustomizeButtonClick()
        {
            ShowCustomizeButton = ShowElementType.JustShow;
            Save();
        }

        public void BoostersButtonClick()
        {
            ShowBoostersButton = ShowElementType.JustShow;
            Save();
        }

        public void ChestRoomShown()
        {
            MayExitChestRoom = true;
            Save();
        }

        public void GivenTutorialReward()
        {
            // Overwrites whatever state StartRace set and saves it.
            DailyRewardState = DailyRewardState.NormalDaily;
            Save();
        }
    }
}
