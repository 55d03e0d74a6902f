using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The room's own clock: seconds since the master client stamped the room, the same on every
/// client because PhotonNetwork.time is the server's time.
/// </summary>
public class InRoomTime : MonoBehaviour {
    private const string TimestampKey = "roomTimestamp";

    private double timestamp;

    public double RoomTime => PhotonNetwork.time - timestamp;

    /// <summary>
    /// The master stamps the room once; every client then reads the stamp. A client that finds no
    /// stamp yet counts from now.
    /// </summary>
    public void SetRoomTimestamp() {
        var room = PhotonNetwork.room;
        if (PhotonNetwork.isMasterClient && room.customProperties[TimestampKey] == null) {
            room.SetCustomProperties(new Hashtable { { TimestampKey, PhotonNetwork.time } });
        }
        var stamp = room.customProperties[TimestampKey];
        timestamp = stamp != null ? (double) stamp : PhotonNetwork.time;
    }
}
