/*
 * A race for local play: four players, with no ready delay and no wait for other players.
 */
using DeadlyRun;
using DeadlyRun.Game.Players;
using DeadlyRun.Tools;

namespace DeadlyRun.UI.Game
{
public class LocalRace : Race {
	protected override float DelayToMakeEveryoneReady {
		get { return 0; }
	}

	protected override float WaitForPlayersTime {
		get { return 0; }
	}

	protected override int PlayersCount {
		get { return 4; }
	}
}
}
