/*
 * Counts down to a UTC wall-clock moment set by StartTimer. It can write the remaining m:ss into
 * the attached Text each frame, and it raises Elapsed once when the moment passes.
 */
using System;
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    [RequireComponent(typeof(Text))]
    public class Timer : MonoBehaviour
    {
        public String Text
        {
            set { text.text = value; }
        }

        /// <summary>
        /// The empty default handler lets Update raise the event even when nothing has subscribed.
        /// </summary>
        public event Action Elapsed = () => { };

        private Text text;
        private DateTime goalSpan;
        private Boolean isActive;
        private Boolean updateTextField;

        private void Awake()
        {
            text = gameObject.GetComponent<Text>();
        }

        public void StartTimer(TimeSpan time, Boolean updateText)
        {
            // Uses wall-clock time, so the countdown ignores Time.timeScale; calling again
            // restarts it.
            goalSpan = DateTime.UtcNow.Add(time);
            isActive = true;
            updateTextField = updateText;
        }

        [UsedImplicitly]
        public void Update()
        {
            if (!isActive)
            {
                return;
            }
            var now = DateTime.UtcNow;
            if (now > goalSpan)
            {
                UpdateText("");
                isActive = false;
                Elapsed();
            }
            else
            {
                var difference = goalSpan.Subtract(now);
                // Only the Minutes component is shown, so 1 h 2 min 3 s displays as 2:03.
                UpdateText(String.Format("{0}:{1:D2}", difference.Minutes, difference.Seconds));
            }
        }

        private void UpdateText(String update)
        {
            if (updateTextField)
            {
                text.text = update;
            }
        }

        public void Stop()
        {
            isActive = false;
        }
    }
}
