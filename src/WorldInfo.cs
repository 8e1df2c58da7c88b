/// <summary>
/// One row of the World table, filled by DatabaseGetter.getWorlds.
/// </summary>
public class WorldInfo
{
	public int worldID;
	public string worldName;
	public string iconName;
	public int unlocked;
	public int starsToUnlock;
	public int order;
	public int token;
}
