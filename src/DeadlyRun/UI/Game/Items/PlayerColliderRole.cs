using System;

namespace DeadlyRun.UI.Game.Items
{
	/// <summary>
	/// Bit mask of player collider roles; InteractableWithPlayer ignores colliders whose role
	/// shares no bit with its CollideWith.
	/// </summary>
	[Flags]
	public enum PlayerColliderRole
	{
		None = 0,
		Body = 1 << 0,
		FullBody = 1 << 1
	}
}
