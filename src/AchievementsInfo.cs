/// <summary>
/// One row of the Achievements table, filled by DatabaseGetter.getAchievements.
/// </summary>
public class AchievementsInfo
{
	public int achievementID;
	public string beforeDescription;
	public string afterDescription;
	public string iconName;
	public string gamecenterID;
	public string androidID;
	public int unlocked;
	public int amount;
}
