/*
 * Wraps a Photon connection for the app. Constructing it creates a provider, finds or adds a
 * PhotonEventListener on the AppController's game object, subscribes to that listener's room
 * callbacks and starts connecting straight away. Listener callbacks drive room state: the master
 * client closes and hides a room once it is full, and joining a room is passed on through
 * JoinedRoom. OnDisconnect destroys the listener component and unsubscribes; it runs from
 * Disconnect and also from the provider when Photon reports a disconnect.
 */
using DeadlyRun.Network.NetworkProviders;
using DeadlyRun.Network.Photon;
using DeadlyRun.Utils;
using Photon;
using System;
using UnityEngine;

namespace DeadlyRun.Network.NetworkApplications
{
    public sealed class PhotonNetworkApplication
    {
        public PhotonNetworkProvider NetworkProvider;
        public PhotonEventListener EventListener;

        public event Action JoinedRoom;

        public PhotonNetworkApplication(){
            NetworkProvider = new PhotonNetworkProvider(this);
            // GetComponent is tried first so an existing listener is reused rather than a second
            // component being added to the same object.
            EventListener = AppController.Instance.gameObject.GetComponent<PhotonEventListener>();
            if (EventListener == null) {
                EventListener = AppController.Instance.gameObject.AddComponent<PhotonEventListener>();
            }
            // EventListener must be assigned before Connect runs, because the provider subscribes
            // its own handlers on it inside Connect.
            AddListeners();
            NetworkProvider.Connect();
        }

        public void Disconnect()
        {
            PhotonNetwork.Disconnect();
            // Teardown runs right after the disconnect request instead of waiting for Photon's
            // callback.
            OnDisconnect();
        }

        private void AddListeners()
        {
            EventListener.PhotonPlayerConnected += OnPhotonPlayerConnected;
            EventListener.PhotonMaxCccuReached += EventListenerOnPhotonMaxCccuReached;
            EventListener.JoinedRoom += OnJoinedRoom;
            EventListener.PhotonPlayerDisconnected += OnPhotonPlayerDisconnected;
        }

        private void EventListenerOnPhotonMaxCccuReached()
        {
            Debug.LogError("Max Photon CCU reached!");
        }

        private void OnPhotonPlayerDisconnected(PhotonPlayer obj)
        {
        }

        private void RemoveListeners()
        {
            EventListener.PhotonPlayerConnected -= OnPhotonPlayerConnected;
            EventListener.JoinedRoom -= OnJoinedRoom;
        }

        public void OpenRoom()
        {
            // In Photon, open lets players join and visible lists the room for lobby and random
            // matchmaking, so both are set together.
            PhotonNetwork.room.open = true;
            PhotonNetwork.room.visible = true;
        }

        public void CloseRoom()
        {
            PhotonNetwork.room.open = false;
            PhotonNetwork.room.visible = false;
        }

        private void OnJoinedRoom()
        {
            // The event is null when nothing has subscribed, so it is checked before raising.
            if (JoinedRoom != null) JoinedRoom();
        }

        public void OnDisconnect()
        {
            UnityEngine.Object.Destroy(AppController.Instance.gameObject.GetComponent<PhotonEventListener>());
            RemoveListeners();
        }

        private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            // Only the master client changes the room so that clients don't all write the same
            // properties. For example, with maxPlayers 4 the fourth arrival makes playerCount 4,
            // equal to maxPlayers, so the room is closed and hidden.
            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
                {
                    PhotonNetwork.room.open = false;
                    PhotonNetwork.room.visible = false;
                }
            }
        }

        public void JoinRandomRoom()
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }
}
