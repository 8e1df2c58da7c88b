/*
 * Plays a random clip from sounds at random intervals while the object is active, skipping
 * playback while game audio is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomSoundEffects : MonoBehaviour 
{
	public List<AudioClip> sounds;
	public int min;
	public int max;

	IEnumerator PlayRandomSound()
	{
		// Random.Range with ints excludes max, so each wait is a whole number of seconds from min
		// to max - 1.
		yield return new WaitForSeconds(Random.Range(min,max));
		while(true)
		{
			if(GameManager.instance.GetAudioSettings())
			{
				int randomSound = Random.Range(0,sounds.Count);
				audio.clip = sounds[randomSound];
				audio.Play();
			}
				
				
			yield return new WaitForSeconds(Random.Range(min,max));
		}
	}
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(PlayRandomSound());
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
