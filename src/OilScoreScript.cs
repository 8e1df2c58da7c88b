/*
 * Turns a percentage into target values for the oil counter's scale tween and the wave block's
 * position tween, applied at Start with the inspector value.
 */
using UnityEngine;

public class OilScoreScript : MonoBehaviour {
	
	public TweenScale oilCounterTweenScale;
	public TweenPosition waveBlockTweenPosition;
	public int percentage;
	
	void Start () {
		OilPercentage(percentage);
	}
	
	public void OilPercentage(int percentage){
		float scale;
		float sprayScaleY;
			// The math is done on ints before the float assignment, so 50 percent gives scale
			// 1650/100 = 16 and a wave height of 1700/100 - 114 = -97.
			scale = percentage * 33 / 100;
			sprayScaleY = percentage * 34 / 100;
			sprayScaleY -= 114;
			oilCounterTweenScale.to = new Vector3(110, scale, 1);
			waveBlockTweenPosition.to = new Vector3(74.47f, sprayScaleY, 36.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
