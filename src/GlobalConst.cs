/// <summary>
/// Holds shared layer names and player counts: a race has two players and one winning place.
/// </summary>
public class GlobalConst
{
	#region Layers
	public const string OBSTACLE_LAYER      = "obstacle";
	public const string PLATFORM_LAYER      = "platform";
	public const string BOOSTER_LAYER       = "booster";
	public const string LEVEL_BOTTOM_LAYER_NAME       = "levelBottom";
	#endregion

	#region Players count

	public const int PLAYERS_COUNT = 2;
	public const int WIN_PLACES_COUNT = 1;

	#endregion
}
