/*
 * A race for online play with a 3 second ready delay, 22 seconds of waiting for players and four
 * players; Prepare turns Photon's offline mode off before the base preparation runs.
 */
using DeadlyRun;
using DeadlyRun.Game.Players;
using DeadlyRun.Network.NetworkApplications;

namespace DeadlyRun.UI.Game
{
public class NetworkRace : Race {
    protected override float DelayToMakeEveryoneReady {
        get { return 3; }
    }

    protected override float WaitForPlayersTime {
        get { return 22; }
    }

    protected override int PlayersCount {
        get { return 4; }
    }

    public override void Prepare( PhotonNetworkApplication application ) {
        PhotonNetwork.offlineMode = false;
        base.Prepare( application );
    }
}
}
