/// <summary>
/// One row of the Tutorials table, filled by DatabaseGetter.getTutorials.
/// </summary>
public class TutorialInfo
{
	public int tutorialID;
	public string tutorialName;
	public string tutorialTitle;
}
