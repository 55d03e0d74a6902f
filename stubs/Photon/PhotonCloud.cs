// Photon stand-in, host side (not a Photon API). The Photon cloud is a game server and is not
// rebuilt: PhotonCloud holds the rooms of this process, which every client of the process shares,
// and lets a test or the host play the other clients of a room: create a room, join or leave one,
// set room properties (with the same compare-and-swap), instantiate an object or send an RPC as
// that client, or drop the local client's connection. What those clients do reaches the local
// client as over the network, on the next frame.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonCloud
{
    internal static readonly List<Room> rooms = new List<Room>();

    /// <summary>When set, ConnectUsingSettings fails: OnFailedToConnectToPhoton(ExceptionOnConnect).</summary>
    public static bool Unreachable { get; set; }

    /// <summary>The rooms open on the server now (offline rooms are not on it).</summary>
    public static IReadOnlyList<Room> Rooms => rooms.ToList();

    /// <summary>A fresh start: no rooms, the local client disconnected with PUN's default settings.</summary>
    public static void Reset()
    {
        rooms.Clear();
        Unreachable = false;
        PhotonNetwork.ResetClient();
        PhotonView.ClearAll();
    }

    /// <summary>Another client creates a room (a null name gets a unique one) and is its master client.</summary>
    public static Room CreateRemoteRoom(string name, RoomOptions options, string masterNickName = "Remote")
    {
        name = name ?? System.Guid.NewGuid().ToString();
        if (rooms.Any(r => r.name == name))
        {
            Debug.LogError($"A game with the specified id already exist: {name}");
            return null;
        }
        var room = new Room(name, options, false);
        room.Add(new PhotonPlayer(false, masterNickName));
        rooms.Add(room);
        return room;
    }

    public static PhotonPlayer[] PlayersIn(Room room) => room.players.ToArray();

    public static PhotonPlayer MasterClientOf(Room room) => room.players.FirstOrDefault(p => p.ID == room.masterClientId);

    /// <summary>
    /// Another client joins the room (by default the local client's room), if it is open and not
    /// full; the local client, if in that room, gets OnPhotonPlayerConnected. Null if refused.
    /// </summary>
    public static PhotonPlayer AddRemotePlayer(Room room = null, string nickName = "Remote")
    {
        room = room ?? PhotonNetwork.room;
        if (room == null || room.isOffline || !room.open || (room.maxPlayers > 0 && room.playerCount >= room.maxPlayers))
        {
            Debug.LogWarning($"Remote player '{nickName}' could not join {room?.ToString() ?? "no room"}");
            return null;
        }
        var joined = new PhotonPlayer(false, nickName);
        room.Add(joined);
        if (PhotonNetwork.room == room)
        {
            PhotonNetwork.Deliver(() => PhotonNetwork.Raise("OnPhotonPlayerConnected", joined));
        }
        return joined;
    }

    /// <summary>
    /// Another client leaves its room: its objects go if the room cleans up after leavers, the
    /// master role passes on if it held it (OnMasterClientSwitched), and the local client gets
    /// OnPhotonPlayerDisconnected.
    /// </summary>
    public static void RemoveRemotePlayer(PhotonPlayer remote)
    {
        var room = RoomOf(remote);
        if (room == null || remote.isLocal)
        {
            return;
        }
        int actorId = remote.ID;
        var newMaster = room.Remove(remote);
        if (room.playerCount == 0)
        {
            rooms.Remove(room);
        }
        if (PhotonNetwork.room != room)
        {
            return;
        }
        PhotonNetwork.Deliver(() =>
        {
            if (room.cleanUpOnLeave)
            {
                PhotonNetwork.DestroyObjectsOf(actorId);
            }
            PhotonNetwork.Raise("OnPhotonPlayerDisconnected", remote);
            if (newMaster != null)
            {
                PhotonNetwork.Raise("OnMasterClientSwitched", newMaster);
            }
        });
    }

    /// <summary>
    /// Another client sets properties of its room. With expectedValues the server applies them only
    /// if the current values are the expected ones. True if applied; the local client, if in the
    /// room, then gets OnPhotonCustomRoomPropertiesChanged.
    /// </summary>
    public static bool SetRoomPropertiesAs(PhotonPlayer remote, Hashtable propertiesToSet, Hashtable expectedValues = null)
    {
        var room = RoomOf(remote);
        if (room == null || !room.CompareAndSet(new Hashtable(propertiesToSet), expectedValues))
        {
            return false;
        }
        if (PhotonNetwork.room == room)
        {
            var changed = new Hashtable(propertiesToSet);
            PhotonNetwork.Deliver(() => PhotonNetwork.Raise("OnPhotonCustomRoomPropertiesChanged", changed));
        }
        return true;
    }

    /// <summary>Another client's PhotonNetwork.Instantiate arrives here: this client's copy, owned by it.</summary>
    public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        return RoomOf(owner) == null ? null : PhotonNetwork.Spawn(owner, prefabName, position, rotation);
    }

    /// <summary>Another client's RPC on a view arrives at every copy of that view here.</summary>
    public static void RpcAs(PhotonPlayer sender, int viewID, string methodName, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        var copies = PhotonView.Live.Where(v => v.viewID == viewID).ToList();
        if (copies.Count == 0)
        {
            Debug.LogWarning($"Received RPC \"{methodName}\" for viewID {viewID} but this PhotonView does not exist!");
            return;
        }
        PhotonNetwork.Deliver(() =>
        {
            foreach (var copy in copies)
            {
                copy.ExecuteRpc(methodName, parameters, new PhotonMessageInfo(sender, PhotonNetwork.time, copy));
            }
        });
    }

    /// <summary>The local client's connection drops: OnConnectionFail(cause), then OnDisconnectedFromPhoton.</summary>
    public static void DropConnection(DisconnectCause cause = DisconnectCause.DisconnectByServerTimeout)
    {
        PhotonNetwork.Drop(cause);
    }

    internal static PhotonPlayer FindPlayer(int actorId) =>
        PhotonNetwork.room?.players.FirstOrDefault(p => p.ID == actorId);

    private static Room RoomOf(PhotonPlayer player) => rooms.FirstOrDefault(r => r.players.Contains(player));
}
