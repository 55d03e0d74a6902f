/*
 * Scatters lego pieces along the ground behind a moving player, and the pieces slow down other
 * players. StartLego runs on all clients through an RPC, attaches the weapon to the owner, and
 * starts ThrowLego. ThrowLego drops one piece each time the owner has moved far enough, up to the
 * configured count. Every piece is instantiated locally on each client. Its enter and exit events
 * share one SpeedModifier that the weapon applies to and removes from non-owners.
 */
using System.Collections;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.Modifiers;
using DeadlyRun.Configs;
using UnityEngine;

namespace DeadlyRun.Game.Items.Weapons
{
    public class LegoWeapon : PlayerItem
    {
        private readonly System.Collections.Generic.List<LegoPart> parts = new System.Collections.Generic.List<LegoPart>();
        private SpeedModifier currentModifier;
        private int legoPartsNumber;
        public GameObject legoPartPrefab;
        private float legoWidth;
        private Coroutine throwingCoroutine;

        public override PlayerItemType Type => PlayerItemType.Lego;

        private void OnLegoPartEnter(PlayerController player)
        {
            // The HasModifier check keeps a player who touches several pieces from getting the
            // same modifier more than once.
            if (player != owner && !player.HasModifier(currentModifier))
                player.ApplyModifier(currentModifier);
        }

        private void OnLegoPartExit(PlayerController player)
        {
            if (player != owner)
            {
            // The modifier is kept while the player's bounds still overlap any piece's collider.
            // This way, stepping from one adjacent piece to another does not restore speed.
            foreach (var part in parts)
            {
                if (player.GetBounds().Intersects(part.GetComponent<BoxCollider2D>().bounds))
                return;
            }
            player.RemoveModifier(currentModifier);
            }
        }

        public override void ForceFinish(bool causedByFall)
        {
            base.ForceFinish(causedByFall);

            // The coroutine is stopped only when the finish was not caused by a fall.
            if (!causedByFall)
                StopCoroutine(throwingCoroutine);
        }

        public override void InternalUse(PlayerController player)
        {
            base.InternalUse(player);

            photonView.RPC("StartLego", PhotonTargets.All, player.photonView.viewID);
            player.OnItemUse(PlayerItemType.Lego);

            
        }

        [PunRPC]
        private void StartLego(int ownerId)
        {
            owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();

            owner.HandleCommand(new ThrowBackCommand());

            transform.SetParent(owner.transform);
            // The weapon sits a quarter of the owner's width ahead and one unit up, and it follows
            // the owner because it is parented to them.
            transform.position = new Vector3(owner.transform.position.x + owner.GetBounds().extents.x / 2, owner.transform.position.y + 1, owner.transform.position.z);
            transform.localScale = Vector3.one;
            legoWidth = AppConfig.GameConfig.LegoWidth;
            legoPartsNumber = (int) AppConfig.GameConfig.LegoDensity;
            currentModifier = GetComponent<SpeedModifier>();
            currentModifier.speedModifier = owner.Values.Get(PlayerParam.LegoDeceleration);
            throwingCoroutine = StartCoroutine(ThrowLego());

            owner.AddActiveItem(this);

        }

        private IEnumerator ThrowLego()
        {
            yield return new WaitForSeconds(0.1f);

            // Parts are spaced evenly across the lego width. For example, a width of 6 with 4
            // parts gives a step of 2. The Max guard keeps one part, or zero parts, from dividing
            // by zero.
            var step = legoWidth / Mathf.Max(1, legoPartsNumber - 1);
            var lastPosition = transform.position;
            var checkRayDirection = new Vector2(2f, -3f);

            for (var i = 0; i < legoPartsNumber; i++)
            {
                // After the first part, waits frames until the owner-carried transform has moved
                // at least one step in x since the last drop.
                while (i != 0 && Mathf.Abs(lastPosition.x - transform.position.x) < step)
                    yield return null;

                RaycastHit2D hit;
                while (true)
                {
                    // Casts down and forward onto the platform layer. It keeps retrying each frame
                    // until it hits a surface whose normal has an x below 0.01, so a wall facing
                    // right never takes a piece.
                    hit = Physics2D.Raycast(transform.position, checkRayDirection, 1000f, 1 << LayerMask.NameToLayer("platform"));
                    if (hit && Vector2.Dot(hit.normal, Vector2.right) < 0.01f)
                        break;
                    else yield return null;
                }

                var point = hit.point;
                var part = CreateLegoPart();
                part.OnTriggerEnter += OnLegoPartEnter;
                part.OnTriggerExit += OnLegoPartExit;
                part.Init(point, 8f);
                
                parts.Add(part);
                lastPosition = transform.position;
            }

            // The weapon stops counting as an active item on the owner only after the last piece
            // has been placed.
            owner.RemoveActiveItem(this);
        }

        private LegoPart CreateLegoPart()
        {
            var legoObject = Instantiate(legoPartPrefab);
            // The LegoPart component is taken from the prefab's children, with the prefab root
            // serving as the part's parent object.
            var legoPart = legoObject.GetComponentInChildren<LegoPart>();
            legoObject.transform.position = transform.position;
            legoObject.transform.localScale = Vector3.one;

            return legoPart;
        }
    }
}
