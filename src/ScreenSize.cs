using UnityEngine;

/// <summary>
/// Screen checks for the backgrounds and atlases, read from Screen's width and height.
/// </summary>
public static class ScreenSize
{
	/// <summary>
	/// HD screens have 960 or more pixels on their long side.
	/// </summary>
	public static bool isHD()
	{
		return Mathf.Max(Screen.width, Screen.height) >= 960;
	}

	/// <summary>
	/// The long side over the short side in hundredths, with a trailing zero dropped: 3:2 gives
	/// 15, 16:10 gives 16, 5:3 gives 167, 16:9 gives 178, 4:3 gives 133.
	/// </summary>
	public static int CalculateAspectRatio()
	{
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		int hundredths = (int)Mathf.Round(aspect * 100f);
		return hundredths % 10 == 0 ? hundredths / 10 : hundredths;
	}
}
