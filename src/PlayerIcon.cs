/*
 * Slides a player's icon between two markers in proportion to the player's x between StartX and
 * FinishX, and uses the player's head model as the icon's picture.
 */
using DeadlyRun.Game.Players;
using UnityEngine;

public class PlayerIcon : MonoBehaviour
{
    [SerializeField]
    private GameObject Arrow;

    public PlayerController Player
    {
        get
        {
            return player;
        }

        set
        {
            // Moves the head out of the player's skeleton and under this icon, scales it 5000
            // times, turns it 270 degrees about y, and places it first among siblings.
            player = value;
            var head = player.Skeleton.Head;

            head.transform.SetParent(transform, false);

            var scaleCoeff = 5000;

            head.transform.localScale = new Vector3(scaleCoeff, scaleCoeff, scaleCoeff);
            head.transform.rotation = Quaternion.Euler(0, 270, 0);
            head.transform.SetAsFirstSibling();
        }
    }

    public bool IsHighlighted { get; set; }

    private PlayerController player;

    private float trackLength;

    public Transform StartTransform { get; set; }

    public Transform FinishTransform { get; set; }

    public float StartX { get; set; }

    public float FinishX { get; set; }

    private void Start()
    {
        if (IsHighlighted)
        {
            Arrow.SetActive(true);
        }

        // Computed once, so StartX and FinishX must be set before Start runs.
        trackLength = FinishX - StartX;
    }

    private void Update()
    {
        // Once the player is gone, only this component is removed and the icon stays where it last
        // was.
        if (!Player)
        {
            Destroy(this);
            return;
        }

        float pos;

        if (trackLength > 0)
        {
            // Vector3.Lerp clamps this: x 150 on a track from 0 to 100 gives 1.5, which stops at
            // FinishTransform.
            pos = (Player.transform.position.x - StartX) / trackLength;
        }
        else
        {
            // A zero or reversed track keeps the icon at StartTransform.
            pos = 0;
        }

        transform.localPosition = Vector3.Lerp(StartTransform.localPosition, FinishTransform.localPosition, pos);
    }
}
