/*
 * Shows each finisher as an animated row picked by their 1-based place, and hides all visible rows
 * in a staggered sequence when the window's next action runs. Once hiding starts, later finishes
 * are ignored. Only the local player's finish makes this the menu flow's current window and shows
 * its next button 1.5 seconds later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun;
using DeadlyRun.Game.Players;
using DeadlyRun.Quests;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlacesWindow : Window
{
    bool active = true;
    [SerializeField] private List<PlaceEntry> entries;

    public void ShowAnimatedEntry(int place, PlayerController player, GameObject head, TimeSpan time)
    {
        // Place 1 fills entries[0]; a place past the end of the list is dropped.
        if (!active | place - 1 >= entries.Count) return;
        
        var entry = entries[place - 1];
        bool local = player.IsControlledByLocalPlayer;
        entry.Init(place, player.Name, time, head, local);
        entry.ShowWithAnim();
        
        if (!local) return; // Управляемый локальным игроком
        
        MenuFlowController sceneMgr = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
        
        sceneMgr.CurrentWindow = this;
        DOVirtual.DelayedCall(1.5f, sceneMgr.ShowNextButton, true);
    }

    void HidePlaces()
    {
        active = false;
        float time = 0f;
        foreach (var entry in entries.Where(entry => entry.gameObject.activeSelf))
        {
            // The delay grows before each use, so visible rows hide at 0.08, 0.16, 0.24 seconds
            // and so on.
            entry.HideWithAnim(time += 0.08f);
        }
    }

    protected override void InternalNextAction()
    {
        HidePlaces();
    }
}
