namespace DeadlyRun.UI.Game.Items
{
	/// <summary>
	/// A manual override of the detected wall flag; Auto, the default, keeps the detected value.
	/// </summary>
	public enum WallStatus
	{
		Auto,
		Yes,
		No
	}
}
