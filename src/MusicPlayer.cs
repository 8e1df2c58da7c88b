/*
 * Keeps a single background music object alive across scene loads and keeps its playback in step
 * with the game's audio setting. The static created flag makes later copies destroy themselves in
 * Awake, and Update pauses or resumes the audio whenever the setting changes.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour 
{
	void Awake()
	{
		if (created) 
		{
			DestroyImmediate(this.gameObject);
		}
		else 
		{
			DontDestroyOnLoad (this.gameObject);
			created = true;
		}
	}


	void Start () 
	{
		Debug.Log("Initialize MusicPlayer");
		
		if (GameManager.instance.GetAudioSettings ()) 
		{
			audio.Play();
		}
	}
	
	static bool created = false;
	
	public enum Fade
	{
		In,Out
	}
	public IEnumerator FadeAudio(float timer, Fade fadeType)
	{
		// Fades between silence and 0.5 volume over about timer seconds.
		float start = fadeType == Fade.In ? 0.0f : 0.5f;
		float end = fadeType == Fade.In ? 0.5f : 0.0f;
		float i = 0.0f;
		float step = 1.0f / timer;
		while(i <= 1.0f)
		{
			i += step * Time.deltaTime;
			audio.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.instance != null)
		{
			if (!GameManager.instance.GetAudioSettings () && audio.isPlaying ) 
			{
				audio.Pause();
			} 
			else if (GameManager.instance.GetAudioSettings () && !audio.isPlaying ) 
			{
				audio.Play();
			}
		}
	}
}
