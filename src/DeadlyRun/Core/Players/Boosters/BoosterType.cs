namespace DeadlyRun.Core.Players.Boosters
{
	/// <summary>
	/// Icons indexes its booster views by the int value.
	/// </summary>
	public enum BoosterType
	{
		Speed,
		Acceleration,
		Jump,
		Cooldown
	}
}
