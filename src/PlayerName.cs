/*
 * Shows the player's name above other players' characters, fading it in after half a second and
 * removing it once the race is prepared. Start hides the label for the local player or in a
 * tutorial race; otherwise it subscribes to Race.Prepared. RaceOnPrepared waits 3.3 seconds, then
 * RemoveName lifts and fades the label and destroys its object. OnDestroy drops the subscription.
 */
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Networking;
using DeadlyRun.UI.Game;
using DG.Tweening;
using JetBrains.Annotations;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
    [SerializeField, EditorAssigned] private Text text;

    private Race race;

    [UsedImplicitly]
    private IEnumerator Start()
    {
        var player = GetComponentInParent<PlayerController>();

        if (player.IsControlledByLocalPlayer || (GameSceneController.Instance.Race is TutorialRace))
        {
            text.gameObject.SetActive(false);
            yield break;
        }

        // Starts fully transparent so nothing is visible before ShowSmoothly fades it in.
        text.color = new Color(1, 1, 1, 0);

        race = FindObjectOfType<GameSceneController>().Race;
        race.Prepared += RaceOnPrepared;

        yield return new WaitForSeconds(.5f);
        ShowSmoothly();
    }

    private void OnDestroy()
    {
        // The race outlives a label whose player left, so it must not call it any more.
        if (race != null) race.Prepared -= RaceOnPrepared;
    }

    private void RaceOnPrepared()
    {
        DOVirtual.DelayedCall(3.3f, RemoveName);
    }

    private void RemoveName()
    {
        const float time = 0.7f;
        // The label rises 0.4 over 0.7 seconds while fading, and the object is destroyed only when
        // the fade completes.
        transform.DOLocalMoveY(0.4f, time).SetRelative().SetEase(Ease.InSine);
        text.DOColor(new Color(1, 1, 1, 0), time).SetEase(Ease.InSine)
            .OnComplete(() => Destroy(gameObject));
    }

    private void ShowSmoothly()
    {
        var playerController = GetComponentInParent<NetworkPlayerHandler>();
        text.text = playerController.playerController.Name;
        const float time = 0.7f;
        // From with SetRelative animates from 0.4 above the current local position down to it,
        // while the colour fades in 0.3 seconds later.
        transform.DOLocalMoveY(0.4f, time).From().SetRelative().SetEase(Ease.OutSine);
        text.DOColor(Color.white, time).SetDelay(.3f).SetEase(Ease.OutSine);  
    }
}
