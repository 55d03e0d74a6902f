/*
 * Finds or creates a Photon room and hands back the application and level name through Done, or
 * raises Failed. The InternalMake coroutine sets offline mode, waits up to 30 real seconds for the
 * lobby when online, hooks the listener events and calls JoinRoom, then polls two flags that the
 * room callbacks set. A failed random join creates a room; a failed creation retries the join
 * after one second until three online attempts have been made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.Tools;
using DeadlyRun.UI.Game;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Game
{
    public class MatchMaker
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<PhotonNetworkApplication, string> Done = (a, b) => { };
        public event Action Failed = () => { };

        private readonly string strType;
        /// <summary>
        /// strType becomes room property "t" and strLevel property "l"; a null strLevel means any
        /// level, and it is filled from the joined room.
        /// </summary>
        private string strLevel;
        public List<string> fittingLevels;
        private PhotonNetworkApplication application;
        private bool goodToGo;
        private bool shouldFail;

        /// <summary>
        /// Counts online JoinRoom calls and is never reset, which caps the retries per instance.
        /// </summary>
        private int triesCount = 0;
        public bool Offline { get; set; }

        public MatchMaker(List<string> fittingLevels, string strType, string strLevel = null, bool offline = false)
        {
            this.fittingLevels = fittingLevels;
            this.strType = strType;
            this.strLevel = strLevel;
            Offline = offline;
        }

        public void Make()
        {
            Coroutiner.StartGlobalCoroutine(InternalMake());
        }

        internal void Make(Action<PhotonNetworkApplication, string> done, Action fail)
        {
            // Handlers are added, not replaced, so calling this twice on one instance reports to
            // both callers.
            Done += done;
            Failed += fail;
            Make();
        }

        private void ListenToEvents()
        {

            application.EventListener.PhotonCreateRoomFailed += EventListenerOnPhotonCreateRoomFailed;
            application.EventListener.PhotonRandomJoinFailed += EventListenerOnPhotonRandomJoinFailed;
            application.EventListener.PhotonJoinRoomFailed += EventListenerOnPhotonRandomJoinFailed;
            application.EventListener.JoinedRoom += EventListenerOnJoinedRoom;
        }

        private IEnumerator InternalMake()
        {
            yield return null;
            PhotonNetwork.offlineMode = Offline;
            application = new PhotonNetworkApplication();


            var startTime = Time.realtimeSinceStartup;
            if (!Offline)
            {
                // Online only: polls each frame until the lobby is reached; after 30 real seconds
                // it reports Failed and stops before any events are hooked.
                while (!PhotonNetwork.insideLobby)
                {
                    yield return null;
                    if (Time.realtimeSinceStartup > startTime + 30)
                    {
                        Failed();
                        yield break;
                    }
                }
            }
            

            ListenToEvents();
            JoinRoom();

            // Ends when EventListenerOnJoinedRoom sets goodToGo or a join or creation failure sets
            // shouldFail.
            while (!goodToGo && !shouldFail)
            {
                yield return null;
            }
            if (shouldFail)
            {
                Failed();
                yield break;
            }
            Debug.Log(string.Format("Level selected by matchMaker: {0}", strLevel));
            Done(application, strLevel);
        }

        private void JoinRoom()
        {
            Debug.Log("JoinRoom()");
            if (Offline)
            {
                // Offline, one unfiltered random join is tried, and an immediate failure fails the
                // match with no retry.
                var joinRandomRoom = PhotonNetwork.JoinRandomRoom();
                if (!joinRandomRoom)
                    shouldFail = true;
                return;
            }
            triesCount++;
            // Rooms are matched on type and, when known, on level; the 0 passed below lets PUN
            // accept any player limit.
            var roomOptions = new ExitGames.Client.Photon.Hashtable { { "t", strType } };
            if(strLevel != null)
            {
                roomOptions.Add("l", strLevel);
            }
            var result = PhotonNetwork.JoinRandomRoom(roomOptions, 0);
            // An immediate false return is handled like a join-failure callback, which goes on to
            // create a room.
            if (!result)
                EventListenerOnPhotonRandomJoinFailed(null);
        }

        private void EventListenerOnJoinedRoom()
        {
            Debug.Log("Joined or created room");
            goodToGo = true;
            if (strLevel == null)
                strLevel = (string)PhotonNetwork.room.customProperties["l"];
            // Stops PUN dispatching incoming messages, so nothing from the room is handled until
            // the queue is turned back on.
            PhotonNetwork.isMessageQueueRunning = false;
        }

        private void EventListenerOnPhotonRandomJoinFailed(object[] objects)
        {
            Debug.Log("JoinFailed()");
            PhotonNetwork.autoCleanUpPlayerObjects = false;
            // The room is created closed and hidden. Its level is strLevel or a random fitting
            // level, e.g. always "LevelArena1" for arena; EventListenerOnJoinedRoom reads that
            // choice back from "l".
            var options = new RoomOptions
            {
                isOpen = false,
                isVisible = false,
                customRoomPropertiesForLobby = new[] { "t", "l" },
                maxPlayers = 4,
                customRoomProperties = new ExitGames.Client.Photon.Hashtable {{"t", strType}, {"l", strLevel ?? fittingLevels.RandomElement() }}
            };

            // A null name lets the Photon server assign one.
            var result = PhotonNetwork.CreateRoom(null, options, TypedLobby.Default);
            if (!result)
                EventListenerOnPhotonCreateRoomFailed(null);

        }

        private void EventListenerOnPhotonCreateRoomFailed(object[] objects)
        {
            Debug.LogWarning("CreateRoomFailed()");
            // Trace online: attempt 1 fails to join and create, and a retry makes triesCount 2;
            // after the next failure it becomes 3, and the third creation failure sets shouldFail.
            if (triesCount >= 3)
            {
                Debug.LogError("CreateRoomFailed() 3 times in row");
                shouldFail = true;
                return;
            }
            // The retry waits one second of unscaled time.
            DOVirtual.DelayedCall(1.0f, () => JoinRoom(), true);
        }
    }

}
