using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
	/// <summary>
	/// A place in the level where a player who fell under the level floor comes back; the nearest
	/// portal is used.
	/// </summary>
	public class RespawnPortal : MonoBehaviour
	{
	}
}
