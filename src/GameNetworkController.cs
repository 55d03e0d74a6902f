/*
 * Shares a race start time between peers through Photon view serialization, and broadcasts a
 * race-start RPC that keeps being retried until a StartRace handler accepts it. MakeTheRaceStart
 * sends the RPC, RaceStart marks it received and calls the handler, and Update calls RaceStart
 * again every frame while it is received but not yet processed.
 */
using System;
using UnityEngine;
using Photon;
using JetBrains.Annotations;

public class GameNetworkController : Photon.MonoBehaviour {    
    // при старте должны одинаковое время у обоих
    public float GameNetworkStartTime;  

    [UsedImplicitly]
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Serialize writes the field when the stream is writing and overwrites it from the stream
        // when reading, so both branches run the same call.
        var controlledByLocalPlayer = photonView.isMine;
        // Sending value
        if (controlledByLocalPlayer)
        {
            stream.Serialize(ref GameNetworkStartTime);
        }
        // Reading
        else
        {
            stream.Serialize(ref GameNetworkStartTime);
        }
    }

    // ReSharper disable once EventNeverSubscribedTo.Global
    public event Func<bool> StartRace;

    public void MakeTheRaceStart() {
        Debug.Log("Preparing Completed. Sending race start event throuhg server to everyone");
        // The call goes through the server to every client, this one included, and is buffered so
        // players who join later still receive it.
        photonView.RPC("RaceStart", PhotonTargets.AllBufferedViaServer);
    }

    private bool raceStartEventReceived;
    private bool raceStartEventProcessed;

    [PunRPC]
    private void RaceStart()
    {   
        // Once a StartRace handler has taken the start, later deliveries do nothing.
        if (raceStartEventProcessed) return;

        raceStartEventReceived = true;
        if (StartRace != null)
            if (StartRace())
                raceStartEventProcessed = true;       
    }

    #region Spawn positions
    private bool spawnEventReceived;    
    private bool spawnEventProcessed;
    private int  spawnPlace;    
    #endregion

    [UsedImplicitly]
	public void Update() {
		// Retries while the handler returns false or nobody has subscribed yet, so a start that
		// arrives before the race is ready is not lost.
		if (raceStartEventReceived && !raceStartEventProcessed)
			RaceStart();
	}
}
