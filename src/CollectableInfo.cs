/// <summary>
/// One row of the Collectables table, filled by DatabaseGetter.getCollectables.
/// </summary>
public class CollectableInfo
{
	public int collectableID;
	public string collectableName;
	public string collectableImage;
	public int worldID;
	public int levelID;
}
