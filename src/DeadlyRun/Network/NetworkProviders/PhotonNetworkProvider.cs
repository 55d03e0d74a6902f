/*
 * Turns Photon connection callbacks into three events: OnConnectionEstablished, OnDisconnect, and
 * OnConnectFail with a user-facing message. Connect subscribes eight handlers on the application's
 * shared EventListener and starts a connection only when neither connected nor connecting. The
 * disconnected callback removes the same eight handlers, asks the application to tear down its
 * listener, then raises OnDisconnect. The events start with empty delegates, so they can be
 * invoked without a null check even when nobody has subscribed.
 */
using System;
using DeadlyRun.Network.Photon;
using Photon;
using UnityEngine;
using DeadlyRun.Network.NetworkApplications;

namespace DeadlyRun.Network.NetworkProviders
{
    public sealed class PhotonNetworkProvider
    {

        public event Action OnConnectionEstablished = () => { };

        public event Action OnDisconnect = () => { };

        /// <summary>
        /// The string is one of the message constants below, not Photon's own error text.
        /// </summary>
        public event Action<string> OnConnectFail = a => { };

        /// <summary>
        /// Owner of the EventListener this class subscribes to; Connect reads its EventListener,
        /// which must already be set.
        /// </summary>
        private PhotonNetworkApplication _networkApplication;
        /// <summary>
        /// Passed to ConnectUsingSettings; Photon keeps clients with different version strings
        /// apart.
        /// </summary>
        private const string ProtocolVersion = "0.2.2";
        private static readonly string BAD_PHOTON_REGION = "Wrong region in multiplayer connection settings";
        private static readonly string PHOTON_OWNERSHIP_REQUEST ="Ownership needed!";
        private static readonly string BAD_INTERNET_CONNECTION_ERROR_MESSAGE = "Please check connection!";
        private static readonly string AUTHENTICATION_ERROR_MESSAGE = "Wrong credentials!";

        public PhotonNetworkProvider(PhotonNetworkApplication networkApplication)
        {
            _networkApplication = networkApplication;
        }

        /// <summary>
        /// Only ExceptionOnConnect raises OnConnectFail; any other cause of an initial failure is
        /// ignored here.
        /// </summary>
        private void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            if (cause == DisconnectCause.ExceptionOnConnect)
            {
                OnConnectionFailed(BAD_INTERNET_CONNECTION_ERROR_MESSAGE);
            }
        }

        /// <summary>
        /// Every cause except MaxCcuReached is reported with the region message; MaxCcuReached is
        /// only logged by its own handler.
        /// </summary>
        private void OnConnectionFail(DisconnectCause cause)
        {
            if (cause != DisconnectCause.MaxCcuReached)
            {
                OnConnectionFailed(BAD_PHOTON_REGION);
            }
        }

        /// <summary>
        /// All handlers added in Connect are removed so that a later Connect subscribes each of
        /// them once, not twice.
        /// </summary>
        private void OnDisconnectedFromPhoton()
        {
            _networkApplication.EventListener.FailedToConnectToPhoton -= OnFailedToConnectToPhoton;
            _networkApplication.EventListener.ConnectionFail -= OnConnectionFail;
            _networkApplication.EventListener.DisconnectedFromPhoton -= OnDisconnectedFromPhoton;
            _networkApplication.EventListener.PhotonInstantiate -= OnPhotonInstantiate;
            _networkApplication.EventListener.ConnectedToMaster -= OnConnected;
            _networkApplication.EventListener.PhotonMaxCccuReached -= OnPhotonMaxCccuReached;
			_networkApplication.EventListener.CustomAuthenticationFailed -= OnCustomAuthenticationFailed;
			_networkApplication.EventListener.OwnershipRequest -= OnOwnershipRequest;
            // The application destroys the listener component only after this class has
            // unsubscribed from it.
            _networkApplication.OnDisconnect();
            OnDisconnected();
        }

        private void OnPhotonInstantiate(PhotonMessageInfo info)
        {
            Debug.Log("PUN object created");
        }

        private void OnPhotonMaxCccuReached()
        {
            Debug.LogWarning("MAX CCCU REACHED!!");
        }

        private void OnCustomAuthenticationFailed(string debugMessage)
        {
            OnConnectionFailed(AUTHENTICATION_ERROR_MESSAGE);
        }

        /// <summary>
        /// An ownership request from another player is reported through the connect-failure event.
        /// </summary>
        private void OnOwnershipRequest(object[] viewAndPlayer)
        {
            OnConnectionFailed(PHOTON_OWNERSHIP_REQUEST);
        }

        /// <summary>
        /// Raised on each ConnectedToMaster callback while subscribed.
        /// </summary>
        private void OnConnected() {
            OnConnectionEstablished.Invoke();
        }

        private void OnDisconnected() {
            OnDisconnect.Invoke();
        }

        private void OnConnectionFailed(string error) {
            OnConnectFail.Invoke(error);
        }

        public bool IsConnected {
            get
            {
                return PhotonNetwork.connected;
            }
        }

        public bool Connecting
        {
            get
            {
                return PhotonNetwork.connecting;
            }
        }

        public void Connect()
        {
            // The guard stops a second set of subscriptions and a second connect while a
            // connection is active or in progress.
            if (!IsConnected && !Connecting) {
				_networkApplication.EventListener.FailedToConnectToPhoton += OnFailedToConnectToPhoton;
				
				_networkApplication.EventListener.ConnectionFail +=OnConnectionFail;
				_networkApplication.EventListener.DisconnectedFromPhoton +=OnDisconnectedFromPhoton;
				_networkApplication.EventListener.PhotonInstantiate +=OnPhotonInstantiate;
				_networkApplication.EventListener.ConnectedToMaster +=OnConnected;
				_networkApplication.EventListener.PhotonMaxCccuReached +=OnPhotonMaxCccuReached;
				_networkApplication.EventListener.CustomAuthenticationFailed +=OnCustomAuthenticationFailed;
				_networkApplication.EventListener.OwnershipRequest +=OnOwnershipRequest;

                // After reaching the master server, Photon joins the default lobby automatically.
                PhotonNetwork.autoJoinLobby = true;
                PhotonNetwork.ConnectUsingSettings(ProtocolVersion);
            }
        }

        public void Reconnect(float retryDelay)
        {

        }

        public void Disconnect()
        {
            // Only asks Photon to disconnect; the cleanup happens when DisconnectedFromPhoton
            // arrives.
            if (IsConnected || Connecting)
            {
                PhotonNetwork.Disconnect();
            }
        }
    }
}
