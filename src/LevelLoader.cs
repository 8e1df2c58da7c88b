using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the "LevelLoader" object of a level: builds the current level's map, holds the pause
/// button and the tutorial flag, and shows the result panel when GameManager reports the level
/// finished.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public GameObject pauseButton;
	public bool tutorialOpen;
	public GameObject winMenu;
	public GameObject loseMenu;
	public OilScoreScript oilScore;

	void Start()
	{
		GameManager.instance.didLevelFinished = false;
		GameManager.instance.db.BuildMap(GameManager.instance.currentLevel);
	}

	/// <summary>
	/// A win shows the stars and the oil collected and keeps the result; a loss counts LoseGames.
	/// </summary>
	public void ShowWinMenu(bool win, int oilValue, int stars)
	{
		if (win)
		{
			GameManager.instance.numberOfStars = stars;
			oilScore.percentage = oilValue;
			winMenu.SetActive(true);
			StartCoroutine(KeepResult());
		}
		else
		{
			loseMenu.SetActive(true);
			GameManager.instance.LoseGames++;
			PlayerPrefs.SetInt("LoseGames", GameManager.instance.LoseGames);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Waits a frame so StarsManager has read the stars before UpdateStars resets them.
	/// </summary>
	IEnumerator KeepResult()
	{
		yield return null;
		GameManager.instance.UpdateStars();
		GameManager.instance.UnlockLevel(1);
		GameManager.instance.achievementsManager.CheckForAchievements(GameManager.instance.currentLevel);
	}
}
