using UnityEngine;

/// <summary>
/// Sits on the "TimerLabel" object of a level: counts down the level's time and shows the whole
/// seconds left on its UILabel. PowerUpBlock adds to originalTime.
/// </summary>
public class TimerLabelScript : MonoBehaviour
{
	public float originalTime;
	float elapsed;

	void Start()
	{
		originalTime = GameManager.instance.lvlManager.getLevelTimeByID(GameManager.instance.currentLevel);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		GetComponent<UILabel>().text = ((int)Mathf.Max(0, originalTime - elapsed)).ToString();
	}
}
