/*
 * Runs the disco ball across the network. Using it sends StartBall to every client through the
 * server, carrying the owner's view id. Each client resolves the owner and reads the duration from
 * the owner's values. It then handles only the players it controls: the owner and shielded players
 * get protective headphones, headphones already worn are extended, and every such player gets
 * disco music, started fresh or extended.
 */
using System.Linq;
using DeadlyRun.Configs;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;

namespace DeadlyRun.Game.Items.Weapons
{
    class DiscoBall : PlayerItem
    {
        public override PlayerItemType Type => PlayerItemType.DiscoBall;
        private float myTime;
        private float totalTime;

        public override void InternalUse(PlayerController player)
        {
            base.InternalUse(player);
            // Passing the view id lets each receiving client find the same PlayerController in
            // StartBall.
            photonView.RPC(nameof(StartBall), PhotonTargets.AllViaServer, owner.photonView.viewID);
            player.OnItemUse(Type);
        }

        [PunRPC]
        void StartBall(int ownerId)
        {
            // The owner is resolved again from the view id on every client that runs the RPC, not
            // just the one that used the item.
            owner = GetTargetByViewId(ownerId).GetComponent<PlayerController>();
            // The duration is the owner's stat, so every client applies the same length regardless
            // of its own players' values.
            myTime = owner.Values.Get(PlayerParam.DiscoBallDuration);

            // Each client applies the effect only to players it controls locally, so each player
            // is handled by its controlling client.
            foreach (PlayerController player in FindObjectsOfType<PlayerController>()
                .Where(controller => controller.IsControlledLocally))
            {
                // Active angel wings are force-finished before the headphones are used.
                if ((player.HasShield || player == owner) && !player.HasItem(PlayerItemType.ProtectiveHeadphones))
                {
                    IPlayerItem curr = player.GetActiveItem(PlayerItemType.AngelWings);
                    curr?.ForceFinish(false);
                    player.Use(PlayerItemType.ProtectiveHeadphones);
                }
                else if (player.HasItem(PlayerItemType.ProtectiveHeadphones))
                {
                    ProtectiveHeadphones headphones =
                        (ProtectiveHeadphones)player.GetActiveItem(PlayerItemType.ProtectiveHeadphones);
                    headphones.AddTime(myTime);
                }

                // The owner and shielded players also reach this step, so they get disco music as
                // well. Existing music gets myTime added rather than a second DiscoMusic.
                if (player.HasItem(PlayerItemType.DiscoMusic))
                {
                    DiscoMusic discoMusic = (DiscoMusic) player.GetActiveItem(PlayerItemType.DiscoMusic);
                    discoMusic.AddTime(myTime);
                }
                else
                {
                    DiscoMusic discoMusic = new DiscoMusic();
                    discoMusic.Use(player);
                }
                
            }
            
        }
    }
}
