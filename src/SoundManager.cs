/*
 * Every Play method first asks GameManager.instance.GetAudioSettings() and does nothing when it
 * returns false, so callers never check the setting themselves. Most methods restart their clip on
 * each call. The beamer, fan and wood sounds only start when they are not already playing, so
 * repeated calls don't cut them off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource oilSound;
	public AudioSource laserSound;
	public AudioSource portalSound;
	public AudioSource bombSound;
	public AudioSource dieSound;
	public AudioSource beamerSound;
	public AudioSource fanSound;
	public AudioSource jumperSound;
	public AudioSource wood;
	public AudioSource groundSound;
	public AudioSource flowerFire;
	
	public GameObject freeOilRandomSounds;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PlayOilSound(){
		if(GameManager.instance.GetAudioSettings()){
			oilSound.Play();
			// The oil sound also triggers a random extra effect from the FreeRandomSoundEffects
			// component on freeOilRandomSounds, which must be assigned.
			freeOilRandomSounds.GetComponent<FreeRandomSoundEffects>().PlayRandomSound();
		}
	}
	
	public void PlayLaserSound(){
		if(GameManager.instance.GetAudioSettings()){
			laserSound.Play();
		}		
	}
	
	public void PlayPortalSound(){
		if(GameManager.instance.GetAudioSettings()){
			portalSound.Play();
		}		
	}
	
	public void PlayBombSound(){
		if(GameManager.instance.GetAudioSettings()){
			bombSound.Play();
		}		
	}
	
	public void PlayDieSound(){
		if(GameManager.instance.GetAudioSettings()){
			dieSound.Play();
		}		
	}
	
	public void PlayBeamerSound(){
		if(GameManager.instance.GetAudioSettings()){
			if(beamerSound.isPlaying == false){
				beamerSound.Play();
			}
		}
	}
	
	public void PlayFanSound(){
		if(GameManager.instance.GetAudioSettings()){
			if(fanSound.isPlaying == false){
				fanSound.Play();
			}
		}
	}
	
	public void PlayFlowerFire(){
		if(GameManager.instance.GetAudioSettings()){
			flowerFire.Play();
		}
	}
	
	public void PlayJumperSound(){
		if(GameManager.instance.GetAudioSettings()){
			jumperSound.Play();
		}
	}
	
	public void PlayGroundSound(){
		if(GameManager.instance.GetAudioSettings()){
			groundSound.Play ();
		}
	}
	
	public void PlayWoodSound(){
		if(GameManager.instance.GetAudioSettings()){
			if(wood.isPlaying == false){
				wood.Play();
			}
		}
	}
}
