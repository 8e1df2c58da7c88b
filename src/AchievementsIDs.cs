/// <summary>
/// AchievementID values of the Achievements table, paired with the rows whose amounts
/// AchievementsManager checks.
/// </summary>
public static class AchievementsIDs
{
	/// <summary>
	/// The values run from 1 to 26 in the order declared, with no gaps or repeats, so no two names
	/// point at the same row. Because these are const fields, C# copies each value into the code
	/// that uses it at build time.
	/// </summary>
	public const int GET_30_STARS_IN_WORLD_1 = 1;
	public const int GET_60_STARS_IN_WORLD_1 = 2;
	public const int GET_30_STARS_IN_WORLD_2 = 3;
	public const int GET_60_STARS_IN_WORLD_2 = 4;
	public const int GET_ALL_STARS_IN_WORLD_1 = 5;
	public const int GET_ALL_STARS_IN_WORLD_2 = 6;
	public const int SHOOT_300_BALLS = 7;
	public const int SHOOT_500_BALLS = 8;
	public const int DESTROY_50_WOOD_BLOCKS = 9;
	public const int DESTROY_100_WOOD_BLOCKS = 10;
	public const int DESTROY_50_BOMBS = 11;
	public const int DESTROY_50_BALLS_WITH_SPIKES = 12;
	public const int DESTROY_20_BALLS_WITH_LASERS = 13;
	public const int DESTROY_50_BALLS_WITH_LASERS = 14;
	public const int USE_50_PORTALS = 15;
	public const int COLLECT_90_OIL = 16;
	public const int COLLECT_150_OIL = 17;
	public const int COLLECT_2000_OIL = 18;
	public const int PLAY_THE_GAME_25_Times = 19;
	public const int PLAY_THE_GAME_99_Times = 20;
	public const int RESTART_100_TIMES = 21;
	public const int RESTART_300_TIMES = 22;
	public const int SUPERNINJA_3_TIMES = 23;
	public const int HIT_200_PLANTS = 24;
	public const int USE_200_MULTIBALL = 25;
	/// <summary>
	/// 26 is the highest value in use, so a new ID of 27 or above will not collide with an existing
	/// one.
	/// </summary>
	public const int LOSE_200_TIMES = 26;
}
