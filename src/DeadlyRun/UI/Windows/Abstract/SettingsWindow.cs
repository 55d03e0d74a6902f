/*
 * Settings window whose toggles mirror stored options. Music and sound flags live in
 * Profile.Settings and are pushed to the audio mixer on change. The profile picture and
 * notification flags are kept in PlayerPrefs as 1 or 0 and saved immediately. Start fills the
 * toggles and a build version line.
 */
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Data;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class SettingsWindow : Window
    {
        [UsedImplicitly, SerializeField, EditorAssigned] private Text DebugInfo;
        [UsedImplicitly, SerializeField, EditorAssigned] private Toggle musicSwitch;
        [UsedImplicitly, SerializeField, EditorAssigned] private Toggle soundSwitch;
        [UsedImplicitly, SerializeField, EditorAssigned] private Toggle fbPictureSwitch;
        [UsedImplicitly, SerializeField, EditorAssigned] private Toggle notificationsSwitch;

        protected override void Start()
        {
            base.Start();
            DebugInfo.text = string.Format("System info: build version {0}", VersionReader.CurrentVersion);
            musicSwitch.isOn = Profile.Settings.MusicEnabled;
            soundSwitch.isOn = Profile.Settings.SfxEnabled;
            // PlayerPrefs.GetInt returns 0 for a missing key, so both options read as off until
            // they are first switched on.
            fbPictureSwitch.isOn = PlayerPrefs.GetInt("settings:useFbPicture") == 1;
            notificationsSwitch.isOn = PlayerPrefs.GetInt("settings:notifications") == 1; 
        }

        /// <summary>
        /// Only an outside click informs the state machine; Esc closes the window without telling
        /// it.
        /// </summary>
        public override void OnOutsideClick()
        {
            Close();
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnOutsideClick();
        }

        public override void OnEscPressed()
        {
            Close();
        }

        /// <summary>
        /// The profile flag is stored before ApplySettings is called, so the mixer update runs
        /// after the new value is in place.
        /// </summary>
        public void MusicSwitch (bool on)
        {
            Profile.Settings.MusicEnabled = on; 
            GameGlobalMonoBehaviour<MixerSettings>.Instance.ApplySettings();
        }

        public void SoundSwitch (bool on)
        {
            Profile.Settings.SfxEnabled = on;
            GameGlobalMonoBehaviour<MixerSettings>.Instance.ApplySettings();
        }

        public void FbPictureSwitch(bool on)
        {
            PlayerPrefs.SetInt("settings:useFbPicture", on ? 1 : 0);
            PlayerPrefs.Save();
        }

        public void NotifySwitch(bool on)
        {
            PlayerPrefs.SetInt("settings:notifications", on ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
