// Photon stand-in: Photon.MonoBehaviour (a MonoBehaviour with its photonView) and
// Photon.PunBehaviour, whose virtual methods are the PUN callbacks that PhotonNetwork broadcasts
// by name to every live behaviour (EngineHost.Broadcast), as Unity's SendMessage would.
using ExitGames.Client.Photon;

namespace Photon
{
    /// <summary>
    /// Both types are thin bases: photonView calls GetComponent on every read and looks only on the
    /// same GameObject, and the empty virtual callbacks let a subclass override just those it
    /// handles.
    /// </summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton()
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
        }

        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnCreatedRoom()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnLeftLobby()
        {
        }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnConnectionFail(DisconnectCause cause)
        {
        }

        public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
        {
        }

        public virtual void OnReceivedRoomListUpdate()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnPhotonMaxCccuReached()
        {
        }

        public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
        }

        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
        }

        public virtual void OnUpdatedFriendList()
        {
        }

        public virtual void OnCustomAuthenticationFailed(string debugMessage)
        {
        }

        public virtual void OnWebRpcResponse(OperationResponse response)
        {
        }

        public virtual void OnOwnershipRequest(object[] viewAndPlayer)
        {
        }

        public virtual void OnCustomPropertiesCasFailed()
        {
        }
    }
}
