/*
 * Shows token progress for the current world page and the unlock of the next world. Start reads
 * the token count, labels both worlds, then enables the scale tweens of the first N tokens and
 * tells the last enabled one which method to call when it finishes. Six tokens end in
 * PlaySoundFinal and, unless the next world's ID is 4, in a prison rotation whose completion plays
 * the bar animations and brings back the hidden buttons. popPitch is shared by the sound methods:
 * PlaySound raises it, while PlaySoundLast and PlaySoundFinal reset it.
 */
using UnityEngine;

public class TokensManager : MonoBehaviour {
	public GameObject Token1;
	public GameObject Token2;
	public GameObject Token3;
	public GameObject Token4;
	public GameObject Token5;
	public GameObject Token6;
	public GameObject Bar1;
	public GameObject Bar2;
	public GameObject Bar3;
	public GameObject Bar4;
	public GameObject Bar5;
	public UILabel  World1;
	public UILabel  World2;
	
	public UISprite World1Sprite;
	public UISprite World2Sprite;
	
	public AudioClip PopSound;
	public AudioClip FinalToken;
	public AudioClip worldSound;
	
	public int currentToken;
	
	private int currentTokenCounter;
	
	public TweenRotation PrisonRotation;
	private float popPitch = 1.0f;
	
	public GameObject restartButton;
	public GameObject homeButton;
	public GameObject NextButton;
	
	public GameObject tokenSprite;
	
	public WorldManager wm;
	// Use this for initialization
	
	void Start () {
		// Each WorldManager reads the world list through its own new DatabaseGetter.
		wm = new WorldManager();
		// When the total token count is 0, currentToken keeps its inspector value instead of being
		// read for this world.
		if(GameManager.instance.GetTokens() != 0){
			currentToken = GameManager.instance.GetTokensByWorldId(GameManager.instance.currentCountryPage);
		}
	 	// getWorldByID returns null for an ID that has no world, so if currentCountryPage + 1 has
	 	// no world, these lines throw.
	 	World1Sprite.spriteName = wm.getWorldByID(GameManager.instance.currentCountryPage).iconName;
		World1Sprite.MakePixelPerfect();
		
		World2Sprite.spriteName = wm.getWorldByID(GameManager.instance.currentCountryPage + 1).iconName;
		World2Sprite.MakePixelPerfect();
		
		World1.text = wm.getWorldByID(GameManager.instance.currentCountryPage).worldName;
		World2.text = wm.getWorldByID(GameManager.instance.currentCountryPage + 1).worldName;
		// All six tweens start disabled so that only the ones chosen below play.
		Token1.gameObject.GetComponent<TweenScale>().enabled = false;
		Token2.gameObject.GetComponent<TweenScale>().enabled = false;
		Token3.gameObject.GetComponent<TweenScale>().enabled = false;
		Token4.gameObject.GetComponent<TweenScale>().enabled = false;
		Token5.gameObject.GetComponent<TweenScale>().enabled = false;
		Token6.gameObject.GetComponent<TweenScale>().enabled = false;
		
		// For example, currentToken 3 enables Token1 to Token3, and only Token3 calls
		// PlaySoundLast. Any value outside 1 to 6 enables Token1 alone, with no completion call.
		switch(currentToken){
		case 1: 
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;	
			Token1.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundLast";
			break;
		case 2:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;
			Token2.gameObject.GetComponent<TweenScale>().enabled = true;
			Token2.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundLast";
			break;
		case 3:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;	
			Token2.gameObject.GetComponent<TweenScale>().enabled = true;	
			Token3.gameObject.GetComponent<TweenScale>().enabled = true;
			Token3.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundLast";
			break;
		case 4:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;
			Token2.gameObject.GetComponent<TweenScale>().enabled = true;
			Token3.gameObject.GetComponent<TweenScale>().enabled = true;
			Token4.gameObject.GetComponent<TweenScale>().enabled = true;
			Token4.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundLast";
			break;
		case 5:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;
			Token2.gameObject.GetComponent<TweenScale>().enabled = true;
			Token3.gameObject.GetComponent<TweenScale>().enabled = true;
			Token4.gameObject.GetComponent<TweenScale>().enabled = true;
			Token5.gameObject.GetComponent<TweenScale>().enabled = true;
			Token5.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundLast";
			break;
		case 6:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;
			Token2.gameObject.GetComponent<TweenScale>().enabled = true;
			Token3.gameObject.GetComponent<TweenScale>().enabled = true;
			Token4.gameObject.GetComponent<TweenScale>().enabled = true;
			Token5.gameObject.GetComponent<TweenScale>().enabled = true;
			Token6.gameObject.GetComponent<TweenScale>().enabled = true;
			Token6.gameObject.GetComponent<TweenScale>().callWhenFinished = "PlaySoundFinal";
			// When the next world's ID is 4, the buttons stay visible and no rotation runs.
			if(wm.getWorldByID(GameManager.instance.currentCountryPage + 1).worldID != 4){
				Debug.Log("Rotation Called");
				// The buttons stay hidden until PrisonRotationFinished turns them back on.
				restartButton.SetActive(false);
				homeButton.SetActive(false);
				NextButton.SetActive(false);
				PrisonRotation.from = new Vector3(0,0,0);
				PrisonRotation.to = new Vector3(0,0,-90);
				PrisonRotation.callWhenFinished = "PrisonRotationFinished";
				PrisonRotation.delay = 3.8f;
				PrisonRotation.Reset();
				PrisonRotation.enabled = true;
			}
			break;
		default:
			Token1.gameObject.GetComponent<TweenScale>().enabled = true;
			break;
		}
	}
	
	void PrisonRotationFinished(){
		// Each bar's Animation component is enabled before its clip is played by name, so clips
		// named Bar1 to Bar5 must exist on those components.
		Bar1.GetComponent<Animation>().enabled = true;
		Bar1.animation.Play ("Bar1");
		Bar2.GetComponent<Animation>().enabled = true;
		Bar2.animation.Play ("Bar2");
		Bar3.GetComponent<Animation>().enabled = true;
		Bar3.animation.Play ("Bar3");
		Bar4.GetComponent<Animation>().enabled = true;
		Bar4.animation.Play ("Bar4");
		Bar5.GetComponent<Animation>().enabled = true;
		Bar5.animation.Play ("Bar5");
		NextButton.GetComponent<TweenPosition>().delay = 0.2f;
		restartButton.GetComponent<TweenPosition>().delay = 0.2f;
		homeButton.GetComponent<TweenPosition>().delay = 0.1f;
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(FinalToken, 1, 1);
			// popPitch rises here only when audio is on.
			popPitch += 0.2f;
		}
		restartButton.SetActive(true);
		homeButton.SetActive(true);
		NextButton.SetActive(true);
	}
	
	/// <summary>
	/// Each call with audio on plays the pop and raises the pitch by 0.2, so three calls play at
	/// 1.0, 1.2 and 1.4. With audio off the pitch does not change.
	/// </summary>
	void PlaySound(){
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(PopSound, 1, popPitch);
			popPitch += 0.2f;
		}
	}
	
	void PlaySoundLast(){
		// Resetting first makes the final sound play at normal pitch, and the next run of
		// PlaySound calls starts again from 1.0.
		popPitch = 1.0f;
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(FinalToken, 1, popPitch);
		}
		
	}
	
	void PlaySoundFinal(){
		popPitch = 1.0f;
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(FinalToken, 1, popPitch);
		}
		// The token sprite is shown even when audio is off.
		tokenSprite.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
