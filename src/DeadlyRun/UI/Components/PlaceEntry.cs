/*
 * Fills one row of a results table. Init marks the place with a cup in arena races or with a
 * number otherwise, writes the name and finish time, reparents and poses the racer's head model,
 * and enlarges and tints the row for the local player. ShowWithAnim slides the row in from 1000
 * units to its right, and HideWithAnim slides it out to the same distance.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DeadlyRun.UI.Game;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class PlaceEntry : MonoBehaviour
    {
        [SerializeField, EditorAssigned]private Transform headParent;
        [EditorAssignedAttribute, SerializeField] public Color ColorForLocalPlayer;
        
        [SerializeField, EditorAssigned] private List<GameObject> numbers;
        [SerializeField, EditorAssigned] private List<GameObject> cups;

        [EditorAssignedAttribute, SerializeField] public Text PlayerName;
        [EditorAssignedAttribute, SerializeField] public Image PlayerNameBack;
        [EditorAssignedAttribute, SerializeField] public Text PlayerTime;
        
        /// <summary>
        /// place is 1-based and indexes both lists at place - 1, so it must lie between 1 and the
        /// list's count. The time shows minutes, two-digit seconds and hundredths: 1 min 5 s 437 ms
        /// gives 1:05.43.
        /// </summary>
        internal void Init(int place, string playerName, TimeSpan time, GameObject head, bool isMine)
        {
            if (GameSceneController.Instance.GameMode.RaceType == Analytics.RaceType.Arena)
            {
                cups[place - 1].SetActive(true);
            }
            else
            {
                numbers[place - 1].SetActive(true);
            }

            PlayerName.text = playerName;
            PlayerTime.text = String.Format("{0:D}:{1:D2}.{2:D2}",
                time.Minutes, time.Seconds, time.Milliseconds / 10); //one digit less to avoid texture overflow
            
            head.SetActive(true);
            head.transform.SetParent(headParent, false);
            int scale = 7000;
            head.transform.localScale = new Vector3(scale, scale, scale);
            head.transform.rotation = Quaternion.Euler(0,270,0);

            // This multiplies the current scale, so each call with isMine true grows the row by
            // another 10%.
            if (isMine)
            {
                transform.localScale *= 1.1f;
                PlayerNameBack.color = ColorForLocalPlayer;
            }
                
        }

        public void ShowWithAnim()
        {
            gameObject.SetActive(true);
            // From() makes the tween start 1000 units right of the current x and end at the
            // current x.
            transform.DOLocalMoveX(transform.localPosition.x + 1000, 0.3f).SetEase(Ease.OutBack).From();
        }

        public void HideWithAnim(float delay = 0f)
        {
            transform.DOLocalMoveX(transform.localPosition.x + 1000, 0.3f).SetDelay(delay).OnComplete(() => gameObject.SetActive(false));
        }
    }
}
