// Photon stand-in: PhotonNetwork, the client of the Photon cloud. The Photon cloud is a game
// server and is not rebuilt: this client "connects" to rooms held in this process (PhotonCloud
// holds them, and lets a test play the other clients). As over a network, answers come later:
// connecting takes a frame (OnConnectedToPhoton, then OnJoinedLobby with autoJoinLobby or
// OnConnectedToMaster), joins, room creation, compare-and-swap property sets, "via server" RPCs and
// disconnects are answered on the next frame, by a queue that runs once a frame (EngineHost.FrameTick)
// while isMessageQueueRunning. Callbacks reach the scene by name through EngineHost.Broadcast. In
// offline mode a room is made on this machine at once and every callback comes at once.
// PhotonNetwork.time is the engine's unscaled frame clock, shared by every client in the process.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    private enum State
    {
        Disconnected,
        Connecting,
        OnMaster,
        InLobby
    }

    private static readonly List<Action> pending = new List<Action>();
    private static readonly Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();
    private static State state;
    private static int session;
    private static bool offline;
    private static Room current;

    /// <summary>The local client's player; its ID is its actor number in the room, -1 outside one.</summary>
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, "");

    public static Room room => current;

    public static bool connected => offline || state == State.OnMaster || state == State.InLobby;

    public static bool connecting => state == State.Connecting;

    public static bool inRoom => current != null;

    public static bool insideLobby => state == State.InLobby && current == null;

    public static bool isMasterClient => offline || current != null && current.masterClientId == player.ID;

    public static bool isMessageQueueRunning { get; set; } = true;

    public static bool autoJoinLobby { get; set; } = true;

    public static bool autoCleanUpPlayerObjects { get; set; } = true;

    /// <summary>Seconds on the clock that every client of the room shares.</summary>
    public static double time => Time.unscaledTime;

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline)
            {
                return;
            }
            if (value && state != State.Disconnected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            if (!value)
            {
                if (current != null && current.isOffline)
                {
                    current.Remove(player);
                    current = null;
                }
                offline = false;
                return;
            }
            offline = true;
            Raise("OnConnectedToMaster");
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline)
        {
            Debug.LogWarning("ConnectUsingSettings() is not possible in offline mode.");
            return false;
        }
        if (state != State.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        state = State.Connecting;
        int s = session;
        Deliver(() =>
        {
            if (s != session)
            {
                return;
            }
            if (PhotonCloud.Unreachable)
            {
                state = State.Disconnected;
                Raise("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            state = State.OnMaster;
            Raise("OnConnectedToPhoton");
            if (!autoJoinLobby)
            {
                Raise("OnConnectedToMaster");
                return;
            }
            Deliver(() =>
            {
                if (s == session && state == State.OnMaster && current == null)
                {
                    state = State.InLobby;
                    Raise("OnJoinedLobby");
                }
            });
        });
        return true;
    }

    /// <summary>
    /// Joins an open, visible room that is not full and whose lobby-listed properties have the
    /// expected values (an expected max of 0 takes any size); OnPhotonRandomJoinFailed if none.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties = null, int expectedMaxPlayers = 0)
    {
        if (offline)
        {
            if (current != null)
            {
                Debug.LogError("JoinRandomRoom failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            EnterOfflineRoom("offline room", null);
            return true;
        }
        if (!ReadyForRoomOperation("JoinRandomRoom"))
        {
            return false;
        }
        var expected = expectedCustomRoomProperties == null ? null : new Hashtable(expectedCustomRoomProperties);
        int s = session;
        Deliver(() =>
        {
            if (s != session || current != null)
            {
                return;
            }
            var found = PhotonCloud.rooms.FirstOrDefault(r => r.Matches(expected, expectedMaxPlayers));
            if (found == null)
            {
                Raise("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
                return;
            }
            Enter(found, false);
        });
        return true;
    }

    /// <summary>Creates a room (a null name gets a unique one) and joins it as its master client.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (offline)
        {
            if (current != null)
            {
                Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            EnterOfflineRoom(roomName ?? "offline room", roomOptions);
            return true;
        }
        if (!ReadyForRoomOperation("CreateRoom"))
        {
            return false;
        }
        int s = session;
        Deliver(() =>
        {
            if (s != session || current != null)
            {
                return;
            }
            var name = roomName ?? Guid.NewGuid().ToString();
            if (PhotonCloud.rooms.Any(r => r.name == name))
            {
                Raise("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            var created = new Room(name, roomOptions, false);
            PhotonCloud.rooms.Add(created);
            Enter(created, true);
        });
        return true;
    }

    /// <summary>Leaves the room and the server: OnLeftRoom (when in one), then OnDisconnectedFromPhoton.</summary>
    public static void Disconnect()
    {
        if (offline)
        {
            bool wasInOfflineRoom = current != null;
            LeaveRoom();
            offline = false;
            if (wasInOfflineRoom)
            {
                Raise("OnLeftRoom");
            }
            Raise("OnDisconnectedFromPhoton");
            return;
        }
        if (state == State.Disconnected)
        {
            return;
        }
        bool wasInRoom = current != null;
        LeaveRoom();
        state = State.Disconnected;
        session++;
        Deliver(() =>
        {
            if (wasInRoom)
            {
                Raise("OnLeftRoom");
            }
            Raise("OnDisconnectedFromPhoton");
        });
    }

    /// <summary>
    /// Instantiates the prefab at that Resources path for the room: its PhotonView (one is added
    /// if the prefab has none) gets a new viewID owned by this client, then the new object's
    /// behaviours get OnPhotonInstantiate.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (current == null)
        {
            Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Client should be in a room.");
            return null;
        }
        return Spawn(player, prefabName, position, rotation);
    }

    /// <summary>Destroys a networked object on every client; only its owner or the master client may.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            return;
        }
        var view = targetGo.GetComponent<PhotonView>();
        if (view == null)
        {
            Debug.LogError($"Failed to 'network-remove' GameObject because has no PhotonView components: {targetGo}");
            return;
        }
        if (!view.isMine && !isMasterClient)
        {
            Debug.LogError($"Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking care of it: {view}");
            return;
        }
        foreach (var copy in PhotonView.Live.Where(v => v.viewID == view.viewID))
        {
            Object.Destroy(copy.gameObject);
        }
        Object.Destroy(targetGo);
    }

    /// <summary>Destroys every object that player instantiated; only for this client's own player or by the master.</summary>
    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
    {
        if (targetPlayer == null)
        {
            Debug.LogError("DestroyPlayerObjects() failed, cause parameter 'targetPlayer' was null.");
            return;
        }
        if (targetPlayer != player && !isMasterClient)
        {
            Debug.LogError("DestroyPlayerObjects() failed, cause players can only destroy their own GameObjects. A Master Client can destroy anyone's.");
            return;
        }
        DestroyObjectsOf(targetPlayer.ID);
    }

    // ----- the stand-in's inside, shared with PhotonView, Room and PhotonCloud -----

    internal static void DestroyObjectsOf(int actorId)
    {
        if (actorId <= 0)
        {
            return;
        }
        foreach (var view in PhotonView.Live.Where(v => v.ownerActorId == actorId))
        {
            Object.Destroy(view.gameObject);
        }
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Verify the Prefab is in a Resources folder.");
            return null;
        }
        var views = prefab.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            views = new[] { prefab.AddComponent<PhotonView>() };
        }
        // The ids are put on the prefab for the copy to take them before its Awake, then cleared.
        foreach (var view in views)
        {
            view.viewID = AllocateViewId(owner.ID);
            view.ownerActorId = owner.ID;
        }
        GameObject instance;
        try
        {
            instance = Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            foreach (var view in views)
            {
                view.viewID = 0;
                view.ownerActorId = 0;
            }
        }
        var info = new PhotonMessageInfo(owner, time, instance.GetComponent<PhotonView>());
        foreach (var behaviour in instance.GetComponents<MonoBehaviour>())
        {
            EngineHost.Call(behaviour, "OnPhotonInstantiate", info);
        }
        return instance;
    }

    private static int AllocateViewId(int actorId)
    {
        int id;
        do
        {
            lastViewNumber.TryGetValue(actorId, out var number);
            lastViewNumber[actorId] = ++number;
            id = actorId * 1000 + number;
        }
        while (PhotonView.Live.Any(v => v.viewID == id));
        return id;
    }

    /// <summary>Runs an answer of the network: at once in offline mode, else on the next frame's pass of the queue.</summary>
    internal static void Deliver(Action answer)
    {
        if (offline)
        {
            answer();
            return;
        }
        pending.Add(answer);
        EngineHost.FrameTick -= Pump;
        EngineHost.FrameTick += Pump;
    }

    /// <summary>A PUN callback: called by name on every live behaviour that has it.</summary>
    internal static void Raise(string callback, params object[] args) => EngineHost.Broadcast(callback, args);

    private static void Pump()
    {
        int count = pending.Count;
        for (int i = 0; i < count && pending.Count > 0 && isMessageQueueRunning; i++)
        {
            var answer = pending[0];
            pending.RemoveAt(0);
            try
            {
                answer();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static bool ReadyForRoomOperation(string operation)
    {
        if (current == null && (state == State.OnMaster || state == State.InLobby))
        {
            return true;
        }
        Debug.LogError($"{operation} failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
        return false;
    }

    private static void EnterOfflineRoom(string name, RoomOptions options)
    {
        current = new Room(name, options, true);
        current.Add(player);
        lastViewNumber.Clear();
        Raise("OnCreatedRoom");
        Raise("OnJoinedRoom");
    }

    private static void Enter(Room target, bool created)
    {
        target.Add(player);
        current = target;
        lastViewNumber.Remove(player.ID);
        state = State.OnMaster;
        if (created)
        {
            Raise("OnCreatedRoom");
        }
        Raise("OnJoinedRoom");
    }

    internal static void LeaveRoom()
    {
        if (current == null)
        {
            return;
        }
        var left = current;
        current = null;
        left.Remove(player);
        if (!left.isOffline && left.playerCount == 0)
        {
            PhotonCloud.rooms.Remove(left);
        }
    }

    /// <summary>The connection drops (host side): OnConnectionFail, then OnDisconnectedFromPhoton.</summary>
    internal static void Drop(DisconnectCause cause)
    {
        if (offline || state == State.Disconnected)
        {
            return;
        }
        LeaveRoom();
        state = State.Disconnected;
        session++;
        Deliver(() =>
        {
            Raise("OnConnectionFail", cause);
            Raise("OnDisconnectedFromPhoton");
        });
    }

    internal static void ResetClient()
    {
        pending.Clear();
        lastViewNumber.Clear();
        state = State.Disconnected;
        session++;
        offline = false;
        current = null;
        player = new PhotonPlayer(true, "");
        isMessageQueueRunning = true;
        autoJoinLobby = true;
        autoCleanUpPlayerObjects = true;
    }
}
