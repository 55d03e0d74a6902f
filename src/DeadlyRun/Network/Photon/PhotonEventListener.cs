using System;
using ExitGames.Client.Photon;
using Photon;

namespace DeadlyRun.Network.Photon
{

    /// <summary>
    /// Relays every PUN callback received by this component as a C# event. Subscribers attach here
    /// instead of deriving from PunBehaviour. Each override only forwards its arguments unchanged.
    /// </summary>
    public sealed class PhotonEventListener : PunBehaviour
    {
        //  Fires every time this client connects to master. Use this to react when connection establishes.
        public event Action ConnectedToMaster;

        // Fires when connected to Photon, in early stage of connection scenario.
        public event Action ConnectedToPhoton;

        //  Called when the local user/client left a room
        public event Action LeftRoom;

        /// Called after switching to a new MasterClient when the current one leaves.
        /// This is not called when this client enters a room.
        public event Action<PhotonPlayer> MasterClientSwitched;

        //  Fires when create a room failed.
        public event Action<object[]> PhotonCreateRoomFailed;

        //  Fires when join room failed.
        public event Action<object[]> PhotonJoinRoomFailed;

        //  Fires when this PhotonPlayer has created a new room. PhotonNetwork.room will now return this room.
        public event Action CreatedRoom;

        // Fires when this client joined the default lobby.
        public event Action JoinedLobby;

        // Fires when the PhotonPlayer left the default lobby, if used.
        public event Action LeftLobby;

        /// This client was unable to connect to Photon. Because the initial attempt failed, the client won't retry automatically.
        public event Action<DisconnectCause> FailedToConnectToPhoton;

        // Fires when this client disconnected. This does not include the process of connecting to a game server.
        public event Action DisconnectedFromPhoton;

        /// Fires when something causes the connection to fail (after it was established). Follow up by checking the parameter cause, if needed.
        public event Action<DisconnectCause> ConnectionFail;

        /// Fires when a networked object is instantiated.
        public event Action<PhotonMessageInfo> PhotonInstantiate;

        /// Called whenever a room-listing is available or updated.
        public event Action ReceivedRoomListUpdate;

        /// Fires when this client entered a room.
        public event Action JoinedRoom;

        /// Called when a remote player entered the room. This PhotonPlayer is already added to the playerlist at this time.
        public event Action<PhotonPlayer> PhotonPlayerConnected;

        // Called when a remote player left the room. This PhotonPlayer is already removed from the playerlist at this time.
        public event Action<PhotonPlayer> PhotonPlayerDisconnected;

        // Fires when joining a random room failed.
        public event Action<object[]> PhotonRandomJoinFailed;

        //  Called on disconnects when the server dropped the connection due to "full server" (at this moment).
        public event Action PhotonMaxCccuReached;

        //  Called when custom room-properties are changed.
        public event Action<Hashtable> PhotonCustomRoomPropertiesChanged;

        //  Called when custom player-properties are changed.
        public event Action<object[]> PhotonPlayerPropertiesChanged;

        //    Called when the server sent the response to a FindFriends request and updated PhotonNetwork.Friends.
        public event Action UpdatedFriendList;

        /// <summary>
        /// Fires when custom authentication is rejected. The string is the server's debug message.
        /// </summary>
        public event Action<string> CustomAuthenticationFailed;

        //  Called when a response by a server-side HTTP-request (using PhotonNetwork.WebRpc) arrives.
        public event Action<OperationResponse> WebRpcResponse;

        //  Called when another player requests ownership of a PhotonView from you (the current owner)
        public event Action<object[]> OwnershipRequest;

        //  Called when the server failed to apply the set of custom properties altered using CAS (synced via RoomProperties or PlayerProperties).
        public event Action CustomPropertiesCasFailed;

        public override void OnConnectedToPhoton()
        {
            // The ?. operator reads the delegate once, so an event with no subscribers is a no-op,
            // and unsubscribing during the call cannot cause a null reference.
            ConnectedToPhoton?.Invoke();
        }

        public override void OnLeftRoom()
        {
            LeftRoom?.Invoke();
        }

        public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            MasterClientSwitched?.Invoke(newMasterClient);
        }

        /// <summary>
        /// In PUN, codeAndMsg holds the error code at index 0 and the message at index 1. The same
        /// layout applies to the join and random-join failures.
        /// </summary>
        public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            PhotonCreateRoomFailed?.Invoke(codeAndMsg);
        }

        public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            PhotonJoinRoomFailed?.Invoke(codeAndMsg);
        }

        public override void OnCreatedRoom()
        {
            CreatedRoom?.Invoke();
        }

        public override void OnJoinedLobby()
        {
            JoinedLobby?.Invoke();
        }

        public override void OnLeftLobby()
        {
            LeftLobby?.Invoke();
        }

        /// <summary>
        /// Raised when the first connection attempt fails. ConnectionFail is used instead once a
        /// connection existed.
        /// </summary>
        public override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            FailedToConnectToPhoton?.Invoke(cause);
        }

        /// <summary>
        /// Raised after a failed connect as well as after a regular disconnect, so teardown hooked
        /// here runs in both cases.
        /// </summary>
        public override void OnDisconnectedFromPhoton()
        {
            DisconnectedFromPhoton?.Invoke();
        }

        public override void OnConnectionFail(DisconnectCause cause)
        {
            ConnectionFail?.Invoke(cause);
        }

        public override void OnPhotonInstantiate(PhotonMessageInfo info)
        {
            PhotonInstantiate?.Invoke(info);
        }

        public override void OnReceivedRoomListUpdate()
        {
            ReceivedRoomListUpdate?.Invoke();
        }

        public override void OnJoinedRoom()
        {
            JoinedRoom?.Invoke();
        }

        /// <summary>
        /// The player list already contains newPlayer when this runs, so room.playerCount includes
        /// the new arrival.
        /// </summary>
        public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            PhotonPlayerConnected?.Invoke(newPlayer);
        }

        /// <summary>
        /// The player list no longer contains otherPlayer when this runs.
        /// </summary>
        public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            PhotonPlayerDisconnected?.Invoke(otherPlayer);
        }

        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            PhotonRandomJoinFailed?.Invoke(codeAndMsg);
        }

        public override void OnConnectedToMaster()
        {
            ConnectedToMaster?.Invoke();
        }

        public override void OnPhotonMaxCccuReached()
        {
            PhotonMaxCccuReached?.Invoke();
        }

        public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
            PhotonCustomRoomPropertiesChanged?.Invoke(propertiesThatChanged);
        }

        /// <summary>
        /// In PUN, index 0 is the PhotonPlayer and index 1 is the Hashtable of changed properties.
        /// </summary>
        public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            PhotonPlayerPropertiesChanged?.Invoke(playerAndUpdatedProps);
        }

        public override void OnUpdatedFriendList()
        {
            UpdatedFriendList?.Invoke();
        }

        public override void OnCustomAuthenticationFailed(string debugMessage)
        {
			CustomAuthenticationFailed?.Invoke (debugMessage);
        }

        public override void OnWebRpcResponse(OperationResponse response)
        {
            WebRpcResponse?.Invoke(response);
        }

        /// <summary>
        /// Received only by the current owner of the PhotonView. In PUN, index 0 is the view and
        /// index 1 is the requesting player.
        /// </summary>
        public override void OnOwnershipRequest(object[] viewAndPlayer)
        {
            OwnershipRequest?.Invoke(viewAndPlayer);
        }

        public override void OnCustomPropertiesCasFailed()
        {
            CustomPropertiesCasFailed?.Invoke();
        }
    }
}
