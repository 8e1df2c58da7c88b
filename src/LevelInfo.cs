/// <summary>
/// One row of the Levels table, filled by DatabaseGetter.getLevels.
/// </summary>
public class LevelInfo
{
	public int levelID;
	public int worldID;
	public string levelNumber;
	public string levelName;
	public string levelBG;
	public int levelTime;
	public int starsToUnlock;
	public int stars;
	public string type;
	public int unlocked;
	public int mapID;
	public int numberOfBalls;
	public int tutorialID;
}
