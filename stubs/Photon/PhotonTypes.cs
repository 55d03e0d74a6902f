// Photon stand-in: the small PUN types the game's code names (PhotonPlayer, Room, RoomOptions,
// TypedLobby, PhotonTargets, DisconnectCause, PhotonMessageInfo, PhotonStream, the PunRPC
// attribute). The Photon cloud is a game server and is not rebuilt: rooms are held in this
// process by PhotonNetwork (see PhotonNetwork.cs and PhotonCloud.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

/// <summary>Marks a method that PhotonView.RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute
{
}

public enum PhotonTargets
{
    All,
    AllBuffered,
    AllViaServer,
    AllBufferedViaServer
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    MaxCcuReached,
    DisconnectByServerTimeout
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public int maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

/// <summary>A client in a room: the local one (PhotonNetwork.player) or another one.</summary>
public class PhotonPlayer
{
    internal PhotonPlayer(bool isLocal, string nickName)
    {
        this.isLocal = isLocal;
        NickName = nickName;
    }

    /// <summary>The actor number in the current room; -1 outside a room.</summary>
    public int ID { get; internal set; } = -1;

    public string NickName { get; set; }

    public string name
    {
        get => NickName;
        set => NickName = value;
    }

    public bool isLocal { get; }

    public Hashtable customProperties { get; } = new Hashtable();

    public override string ToString() => $"#{ID} '{NickName}'";
}

/// <summary>A room held by the stand-in, shared by every client of this process that joins it.</summary>
public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly string[] propertiesListedInLobby;
    internal readonly bool cleanUpOnLeave;
    internal readonly bool isOffline;
    internal int masterClientId;
    internal int nextActorId = 1;

    internal Room(string name, RoomOptions options, bool isOffline)
    {
        options = options ?? new RoomOptions();
        this.name = name;
        this.isOffline = isOffline;
        open = options.isOpen;
        visible = options.isVisible;
        maxPlayers = options.maxPlayers;
        propertiesListedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
        cleanUpOnLeave = PhotonNetwork.autoCleanUpPlayerObjects;
        if (options.customRoomProperties != null)
        {
            Apply(options.customRoomProperties);
        }
    }

    public string name { get; }

    public bool open { get; set; }

    public bool visible { get; set; }

    /// <summary>0 means no limit.</summary>
    public int maxPlayers { get; set; }

    public int playerCount => players.Count;

    public Hashtable customProperties { get; } = new Hashtable();

    /// <summary>
    /// Sets room properties for every client in the room; a null value removes the key. With
    /// expectedValues the set is a compare-and-swap done by the server: it happens only if each
    /// expected key currently has the expected value (OnCustomPropertiesCasFailed otherwise).
    /// Every client then gets OnPhotonCustomRoomPropertiesChanged.
    /// </summary>
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null)
    {
        if (propertiesToSet == null || !players.Contains(PhotonNetwork.player))
        {
            return false;
        }
        var toSet = new Hashtable(propertiesToSet);
        if (expectedValues == null || expectedValues.Count == 0)
        {
            Apply(toSet);
            PhotonNetwork.Deliver(() => PhotonNetwork.Raise("OnPhotonCustomRoomPropertiesChanged", toSet));
            return true;
        }
        var expected = new Hashtable(expectedValues);
        PhotonNetwork.Deliver(() =>
        {
            if (CompareAndSet(toSet, expected))
            {
                PhotonNetwork.Raise("OnPhotonCustomRoomPropertiesChanged", toSet);
            }
            else
            {
                PhotonNetwork.Raise("OnCustomPropertiesCasFailed");
            }
        });
        return true;
    }

    internal bool CompareAndSet(Hashtable toSet, Hashtable expected)
    {
        if (expected != null && expected.Any(pair => !Equals(customProperties[pair.Key], pair.Value)))
        {
            return false;
        }
        Apply(toSet);
        return true;
    }

    private void Apply(Hashtable toSet)
    {
        foreach (var pair in toSet)
        {
            if (pair.Value == null)
            {
                customProperties.Remove(pair.Key);
            }
            else
            {
                customProperties[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>Whether JoinRandomRoom may put a client here, given its expected properties and size.</summary>
    internal bool Matches(Hashtable expected, int expectedMaxPlayers)
    {
        if (!open || !visible || (maxPlayers > 0 && playerCount >= maxPlayers))
        {
            return false;
        }
        if (expectedMaxPlayers > 0 && maxPlayers != expectedMaxPlayers)
        {
            return false;
        }
        return expected == null || expected.All(pair =>
            pair.Key is string key && propertiesListedInLobby.Contains(key) && Equals(customProperties[key], pair.Value));
    }

    internal void Add(PhotonPlayer player)
    {
        player.ID = nextActorId++;
        players.Add(player);
        if (players.Count == 1)
        {
            masterClientId = player.ID;
        }
    }

    /// <summary>Removes a player; if it was the master, the player with the lowest number takes over.</summary>
    internal PhotonPlayer Remove(PhotonPlayer player)
    {
        players.Remove(player);
        bool wasMaster = player.ID == masterClientId;
        if (player.isLocal)
        {
            player.ID = -1;
        }
        if (!wasMaster || players.Count == 0)
        {
            return null;
        }
        var newMaster = players.OrderBy(p => p.ID).First();
        masterClientId = newMaster.ID;
        return newMaster;
    }

    public override string ToString() => $"Room '{name}' ({playerCount}/{maxPlayers})";
}

/// <summary>Who sent an RPC or an instantiation, when, and for which view.</summary>
public struct PhotonMessageInfo
{
    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }

    public PhotonPlayer sender { get; }

    public double timestamp { get; }

    public PhotonView photonView { get; }
}

/// <summary>The values of one OnPhotonSerializeView pass: written by the owner, read by the others.</summary>
public class PhotonStream
{
    private readonly List<object> values;
    private int readIndex;

    internal PhotonStream(bool write, IEnumerable<object> values)
    {
        isWriting = write;
        this.values = values?.ToList() ?? new List<object>();
    }

    public bool isWriting { get; }

    public bool isReading => !isWriting;

    internal IReadOnlyList<object> Values => values;

    public void Serialize(ref float value)
    {
        if (isWriting)
        {
            values.Add(value);
        }
        else if (readIndex < values.Count)
        {
            value = (float)values[readIndex++];
        }
    }
}
