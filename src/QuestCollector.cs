/*
 * Reports the local player's race events and movement to Quests. Start removes the component when
 * there is no PlayerController, when the player is not local, or when quests are unavailable.
 * Otherwise it connects race start and finish, item use, jumps, falls and eating to Quests.
 */
using static DeadlyRun.Core.Players.Profile;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.UI.Game;
using UnityEngine;

public class QuestCollector : MonoBehaviour
{
    private PlayerController player = null;
    private Vector3 prevPosition;

    private void Start()
    {
        player = GetComponent<PlayerController>();
        if (!player)
        {            
            Debug.LogError("No player controller on gameobject with quest collector. Will not collect data.");
            Destroy(this);
        }
        else if (!(player.IsControlledByLocalPlayer && PlayerQuests.IsQuestsAvailable)) {
            Destroy(this);
        } else
        {
            Utils.SingletonMonoBehaviour<GameSceneController>.Instance.Race.Started += Quests.StartRace;
            Utils.SingletonMonoBehaviour<GameSceneController>.Instance.Race.LocalPlayerFinished += (place, time) => Quests.FinishRace(place);
            player.ItemUsed += playerItemType => Quests.AddWeaponUsage(playerItemType);
            player.PlayerJumped += Quests.Jump;
            player.OnFall += Quests.Fall;
            player.Stomach.FoodEaten += i => Quests.UseJerk();
            prevPosition = transform.position;
        }
    }

    private void Update() {
        // Sends the displacement since the previous frame, measured from the position recorded in
        // Start on the first frame.
        Quests.Move(transform.position - prevPosition);
        prevPosition = transform.position;
    }
}
