using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// A start position in the level. The master client numbers the spawners and marks the ones
    /// taken; both go to every client of the room, so a client that joins sees which place is
    /// which and which are free.
    /// </summary>
    [RequireComponent(typeof(PhotonView))]
    public class PlayerSpawner : Photon.MonoBehaviour
    {
        /// <summary>
        /// The starting place this spawner stands for; -1 until the number arrives.
        /// </summary>
        public int Place { get; private set; } = -1;

        public bool IsActivated { get; private set; }

        public void SetNumber(int number)
        {
            photonView.RPC("SetPlace", PhotonTargets.AllBuffered, number);
        }

        public void Activate()
        {
            photonView.RPC("SetActivated", PhotonTargets.AllBuffered);
        }

        [PunRPC]
        [UsedImplicitly]
        private void SetPlace(int number)
        {
            Place = number;
        }

        [PunRPC]
        [UsedImplicitly]
        private void SetActivated()
        {
            IsActivated = true;
        }
    }
}
