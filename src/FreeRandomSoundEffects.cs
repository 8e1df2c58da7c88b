using UnityEngine;
using System.Collections.Generic;

public class FreeRandomSoundEffects : MonoBehaviour 
{
	public List<AudioClip> sounds;

	public void PlayRandomSound()
	{
		audio.clip = sounds[Random.Range(0,sounds.Count)];
		// The argument is a delay in samples: 44100 is one second at 44.1 kHz.
		audio.Play(44100);		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
