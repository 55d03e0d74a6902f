/*
 * Shows the local player's race place as a big number. Start waits until the scene controller has
 * a local player, then shows the place without animation. Update redraws the number, with both
 * flags on, only when the place changes.
 */
using System.Collections;
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using JetBrains.Annotations;
using UnityEngine;

public class CurrentPlaceIndicator : MonoBehaviour
{
    [SerializeField]
    private BigNumberForPlace bigNumber;

    private PlayerController myPlayer;

    private GameSceneController controller;

    private Race race;

    private int currentPlace;

    [UsedImplicitly]
    private IEnumerator Start()
    {
        Debug.Log("Starting plac indicator");
        controller = FindObjectOfType<GameSceneController>();

        while (!myPlayer)
        {
            myPlayer = controller.LocalPlayer;
            yield return null;
        }

        race = controller.Race;

        currentPlace = race.GetCurrentPlaceOf(myPlayer);
        bigNumber.SetNumber(currentPlace, false, false);
    }

    [UsedImplicitly]
    private void Update()
    {
        // Update runs before Start finishes waiting, so nothing is shown until Start has taken
        // the race and the first place of the local player.
        if (race == null)
        {
            return;
        }

        // Reads controller.LocalPlayer again, not the cached myPlayer.
        var newPlace = race.GetCurrentPlaceOf(controller.LocalPlayer);

        if (newPlace != currentPlace)
        {
            currentPlace = newPlace;
            bigNumber.SetNumber(currentPlace, true, true);
        }
    }
}
