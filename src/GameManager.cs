/*
 * Holds the player's progress, purchase flags and achievement counters for the whole game, reading
 * them from PlayerPrefs in Start and writing them back as they change. Awake publishes the
 * component as the static instance and keeps it alive across scene loads. Start creates the
 * database getter, the level, world and achievement managers and the message list, so any method
 * that uses them depends on Start having run. When a level ends, LevelFinished turns the remaining
 * oil into a star rating and shows the win menu a second later, and UpdateStars stores a better
 * rating and checks the world star achievements. Achievement texts are queued and shown one at a
 * time by a coroutine guarded by a flag.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public enum ControllerType
    {
        LeftRightAndShootAnywhere,
        Swipe
    }


	[HideInInspector]
	public int currentLevel = -1;
	[HideInInspector]
	public int currentCountryPage = 1;

	/// <summary>
	/// Queue of achievement banner texts; the PresentAchievementBanner methods add to it and
	/// CallMessage shows and then clears it.
	/// </summary>
	System.Collections.Generic.List<string> Messages;

	/// <summary>
	/// True while CallMessage is running, so MessageInvoke does not start a second coroutine over
	/// the same queue.
	/// </summary>
	bool MessageCalled;
	[HideInInspector]
	public bool CanUseNinja = true;
	[HideInInspector]
	public bool backToMenu;
	[HideInInspector]
	public bool backToMenuNextWorldUnlocked;

	[HideInInspector]
	public int tokens, ninja;
	[HideInInspector]
	public bool ninjaOn;
    [HideInInspector]
    public int numberOfStars;

	public DatabaseGetter db;

	public LevelManager lvlManager;
	public WorldManager wrldManager;

	[HideInInspector]
	public int StoreLoaded;
	[HideInInspector]
	public int currentIAP;
	[HideInInspector]
	public bool worldUnlockPurchased;
	[HideInInspector]
	public int adsRemovedPurchased;
	[HideInInspector]
	public int getDejaVu, getNerds;
    [HideInInspector]
    public bool superNinjasPurchased;
    public int superNinjasPurchasedNumber;
	[HideInInspector]
	public int purchasedBalls;
	[HideInInspector]
	public bool didLevelFinished;
    [HideInInspector]
    public int storeYoutube, storeTwitter, store5Stars, storeNerds, storeDejaVu, storeRunforPeace;

    public bool CanConnectToItunesStore = true;



    public ControllerType controllerType;

    public int tokenWorld1, tokenWorld2, tokenWorld3;

    /// <summary>
    /// Set in Awake to the most recently awoken GameManager.
    /// </summary>
    static public GameManager instance = null;

    [HideInInspector]
    public AchievementsManager achievementsManager;



    //Achievements
    // Counters
    public int restartCounter;
    public int BallsShot;
    public int BombsDestroyed;
    public int SpikesPopped;
    public int WoodBlocks;
    public int LaserPopped;
    public int PortalsUsed;
    public int OilCollected;
    public int Restarts;
    public int NinjasUsed;
    public int Multiball;
    public int LoseGames;
    public int PlantsHit;
    public int SuperNinjaGift;



    /// <summary>
    /// Raises both the lifetime count of purchased ninjas and the spendable ninja balance, which
    /// AddNinjas saves under its own key.
    /// </summary>
    public void UpdatePurchasedNinjas(int count)
    {
        superNinjasPurchasedNumber += count;

        AddNinjas(count);

        PlayerPrefs.SetInt("PurchasedNinjas", superNinjasPurchasedNumber);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads PlayerPrefs rather than adsRemovedPurchased; a missing key reads as 0, so ads count as
    /// not removed.
    /// </summary>
    public bool isRemovedAds()
    {
        int i = PlayerPrefs.GetInt("Ads");

        if (i == 1)
            return true;

        return false;
    }

    public void GetNerdsGame()
    {
        getNerds = 1;
        PlayerPrefs.SetInt("getNerds", getNerds);
        PlayerPrefs.Save();
    }

    public void GetDejaVuGame()
    {
        getDejaVu = 1;
        PlayerPrefs.SetInt("getDejaVu", getDejaVu);
        PlayerPrefs.Save();
    }


    public void RemoveAds()
    {
        adsRemovedPurchased = 1;
        PlayerPrefs.SetInt("Ads", adsRemovedPurchased);
        PlayerPrefs.Save();
    }



	/// <summary>
	/// Awake runs before any Start, so other objects' Start methods can already see instance.
	/// NeverSleep keeps the screen from dimming, and DontDestroyOnLoad carries this object and all
	/// its fields across scene changes.
	/// </summary>
	void Awake()
	{
        instance = this;

		Debug.Log("Game Manager Database Getter Awake");
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.targetFrameRate = 60;
		
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		db = new DatabaseGetter();

        achievementsManager = new AchievementsManager();
        wrldManager = new WorldManager();
        lvlManager = new LevelManager();
        Messages = new System.Collections.Generic.List<string>();

        // Counts launches; the equality tests fire each banner only on the launch that reaches the
        // amount exactly, e.g. with an amount of 25, on the 25th launch and not after.
        int i = PlayerPrefs.GetInt("Played_Game");
        i++;
        PlayerPrefs.SetInt("Played_Game", i);

        if (i == achievementsManager.getAchievementByID(AchievementsIDs.PLAY_THE_GAME_25_Times).amount)
        {
            PresentAchievementBanner(AchievementsIDs.PLAY_THE_GAME_25_Times);
        }
        if (i == achievementsManager.getAchievementByID(AchievementsIDs.PLAY_THE_GAME_99_Times).amount)
        {
            PresentAchievementBanner(AchievementsIDs.PLAY_THE_GAME_99_Times);
        }

        // Counters
        BallsShot = PlayerPrefs.GetInt("Balls_Shot");
        SpikesPopped = PlayerPrefs.GetInt("Spikes_Destroyed_Ball");
        BombsDestroyed = PlayerPrefs.GetInt("Bombs_Destroyed");
        WoodBlocks = PlayerPrefs.GetInt("Wood_Destroyed");
        LaserPopped = PlayerPrefs.GetInt("Laser_Destroyed_Ball");
        PortalsUsed = PlayerPrefs.GetInt("Portals_Used");
        OilCollected = PlayerPrefs.GetInt("Oil_Collected");
        Restarts = PlayerPrefs.GetInt("Restarts");
        NinjasUsed = PlayerPrefs.GetInt("NinjasUsed");
        Multiball = PlayerPrefs.GetInt("Multiball");
        LoseGames = PlayerPrefs.GetInt("LoseGames");
        PlantsHit = PlayerPrefs.GetInt("PlantsHit");
        superNinjasPurchasedNumber = PlayerPrefs.GetInt("PurchasedNinjas");

        adsRemovedPurchased = PlayerPrefs.GetInt("Ads");
        SuperNinjaGift = PlayerPrefs.GetInt("SuperNinjaGift");
        getDejaVu = PlayerPrefs.GetInt("getDejaVu");
        getNerds = PlayerPrefs.GetInt("getNerds");
        tokenWorld1 = PlayerPrefs.GetInt("tokensWorld1");

        tokenWorld2 = PlayerPrefs.GetInt("tokensWorld2");

        tokenWorld3 = PlayerPrefs.GetInt("tokensWorld3");

        store5Stars = PlayerPrefs.GetInt("store5Stars");

        storeDejaVu = PlayerPrefs.GetInt("storeDejaVu");
        storeNerds = PlayerPrefs.GetInt("storeNerds");
        storeYoutube = PlayerPrefs.GetInt("storeYoutube");
        storeTwitter = PlayerPrefs.GetInt("storeTwitter");
        storeRunforPeace = PlayerPrefs.GetInt("storeRunforPeace");

    }
	
	void Update()
	{
	
	}

	/// <summary>
	/// Sound is on unless the stored flag is exactly 1, so a missing key means sound on.
	/// </summary>
	public bool GetAudioSettings()
	{
		int i = PlayerPrefs.GetInt("IsSoundOff");
		
		if(i == 1)
			return false;
		else
			return true;
	}
	
	/// <summary>
	/// Stores the inverse flag: false writes 1, true writes 0, matching GetAudioSettings.
	/// </summary>
	public void SetAudioSettings(bool isOn)
	{
		if(isOn == false)
			PlayerPrefs.SetInt("IsSoundOff", 1);
		else
			PlayerPrefs.SetInt("IsSoundOff", 0);
	}
	
	public int GetControlsType()
	{
		return db.getControlsSettings();	
	}
	
	public void SetControlsType(int type)
	{
		db.updateControlSettings(type);	
	}
	
	public string GetLanguage()
	{
		return db.getLanguageSettings();
	}
	
	public void SetLanguage(string language)
	{
		db.updateLanguageSettings(language);
	}
	
	/// <summary>
	/// Unlocks level i by its absolute ID.
	/// </summary>
	public void UnlockSpecialLevel(int i)
	{
		db.unlockLevel(i);
	}
	
	/// <summary>
	/// Unlocks relative to the current level, e.g. currentLevel 7 and i 1 unlocks level 8.
	/// </summary>
	public void UnlockLevel(int i)
	{
		db.unlockLevel(currentLevel + i);
	}
	

	/// <summary>
	/// Acts only when this run's rating beats the stored one. It sums the stored stars of every
	/// level in the current level's world, subtracts three per token of that world, and compares
	/// the result with the achievement amounts, e.g. 65 stars and 2 tokens give 59. Tiers are
	/// tested highest first, so one call presents at most one banner, and only for worlds 1 and 2.
	/// </summary>
	public void UpdateStars()
	{			
		if(db.getNumberOfStars(currentLevel) < numberOfStars)		
		{			
			db.updateNumberOfStars(currentLevel, numberOfStars);
			

            int wID = lvlManager.getWorldIDByID(currentLevel);
            System.Collections.Generic.List<LevelInfo> lvls = lvlManager.getLevelsByWorldID(wID);

            int starsOnWorld = 0;


            for (int i = 0; i < lvls.Count; i++)
            {
                starsOnWorld += db.getNumberOfStars(lvls[i].levelID);
            }
            Debug.Log("LEVEL STARS : " + starsOnWorld);

            switch (wID)
            {
                case 1:
                    int tokens1 = GetTokensByWorldId(wID);
                    tokens1 *= 3;
                    Debug.Log("LEVEL STARS 2: " + (starsOnWorld - tokens1));

                    if ((starsOnWorld - tokens1) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_ALL_STARS_IN_WORLD_1).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_ALL_STARS_IN_WORLD_1) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_ALL_STARS_IN_WORLD_1);
                    }
                    else if ((starsOnWorld - tokens1) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_60_STARS_IN_WORLD_1).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_60_STARS_IN_WORLD_1) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_60_STARS_IN_WORLD_1);
                    }
                    else if ((starsOnWorld - tokens1) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_30_STARS_IN_WORLD_1).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_30_STARS_IN_WORLD_1) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_30_STARS_IN_WORLD_1);
                    }

                    break;

                case 2:

                    int tokens2 = GetTokensByWorldId(wID);
                    tokens2 *= 3;

                    if ((starsOnWorld - tokens2) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_ALL_STARS_IN_WORLD_2).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_ALL_STARS_IN_WORLD_2) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_ALL_STARS_IN_WORLD_2);
                    }
                    else if ((starsOnWorld - tokens2) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_60_STARS_IN_WORLD_2).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_60_STARS_IN_WORLD_2) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_60_STARS_IN_WORLD_2);
                    }
                    else if ((starsOnWorld - tokens2) >= achievementsManager.getAchievementByID(AchievementsIDs.GET_30_STARS_IN_WORLD_2).amount)
                    {
                        if (db.isAchievementUnlocked(AchievementsIDs.GET_30_STARS_IN_WORLD_2) == 0)
                            instance.PresentAchievementBanner(AchievementsIDs.GET_30_STARS_IN_WORLD_2);
                    }
                    break;

                default:

                    break;
            }
                      
		}
		// Reset on every call, so each rating from LevelFinished is applied once.
		numberOfStars = 0;
	}
	
	
	
	/// <summary>
	/// Does nothing while ninjaOn is set. Otherwise it needs an object named LevelLoader in the
	/// scene, hides its pause button and blocks further ninja use.
	/// </summary>
	public void LevelFinished(float oilPercentage, string type)
	{
        didLevelFinished = true;

		if(!instance.ninjaOn)
		{	
		    CanUseNinja = false;		
        	GameObject levelLoaderObject = GameObject.Find("LevelLoader");
        	LevelLoader levelLoader = levelLoaderObject.GetComponent<LevelLoader>();			
        	levelLoader.pauseButton.SetActive(false);

        	bool win = true;
        	int oilValue = 0;		
        	
        	// Scales a 0 to 1 fraction to a whole percent, e.g. 0.153 becomes 15, which in type
        	// "1" is in the range above 10 and up to 20 and earns 2 stars; above 30 loses. Any
        	// other type wins only at exactly 0, with 3 stars.
        	oilPercentage = Mathf.Round(oilPercentage * 100);
        		
        	if(type == "1")
        	{
    			if(oilPercentage <= 30 && oilPercentage > 20)
    			numberOfStars = 1;
    			else if(oilPercentage <= 20 && oilPercentage > 10)
    			numberOfStars = 2;
    			else if(oilPercentage <= 10)
    			numberOfStars = 3;
    			else
    			win = false;
        	}
        	else
        	{
    			if(oilPercentage == 0)
    			numberOfStars = 3;
    			else
    			win = false;
        	}
        	
			
			// Oil cleared rather than oil left, e.g. 15 percent left gives 85.
			oilValue = (int)(100f - oilPercentage);
						
			StartCoroutine(ShowWin(levelLoader, win, oilValue, numberOfStars));
		}
	}
	
	/// <summary>
	/// Waits one second before the win menu; the null check covers a loader destroyed in that time,
	/// which Unity compares equal to null.
	/// </summary>
	IEnumerator ShowWin(LevelLoader levelLoader, bool win, int oilValue, int n)
	{
		yield return new WaitForSeconds(1.0f);
		
		if(levelLoader != null)
		levelLoader.ShowWinMenu(win, oilValue, n);
	}

    public void AnimatePrison()
    {
    }

	public void UnlockWorld2Purchased()
	{
		db.unlockWorld(2);
	}
	
	public void UnlockWorld3Purchased()
	{
		db.unlockWorld(3);
	}
	
	/// <summary>
	/// Targets the world after the current level's world and unlocks it only if the global token
	/// count covers that world's requirement; tokens are not deducted here.
	/// </summary>
	public void UnlockWorld()
	{
		int wID = lvlManager.getWorldIDByID(instance.currentLevel);
		int currency = wrldManager.getStarsToUnlockByID(wID + 1);

        if(currency <= GetTokens())
		{
            Debug.Log("Stars to unlock : " + currency + " Tokens : " + GetTokens());
            Debug.Log("Unlocking World");
			db.unlockWorld(wID + 1);
		}
	}

    /// <summary>
    /// Messages added within the one-second delay are all shown by the same CallMessage run.
    /// </summary>
    public void PresentAchievementBanner(int id)
    {
        string m = achievementsManager.getAchievementByID(id).afterDescription;
        Messages.Add(m);
        Invoke("MessageInvoke", 1.0f);        
    }

    public void PresentAchievementBannerWorld(string message)
    {
        Messages.Add(message);
        Invoke("MessageInvoke", 1.0f);  
    }

    void MessageInvoke()
    {
        if (!MessageCalled)
        {
            MessageCalled = true;
            StartCoroutine(CallMessage());
        }
    }
	
	/// <summary>
	/// Instantiates the banner prefab, writes the text into the label at a fixed child path, turns
	/// its sound on or off to match the audio setting, then waits four seconds, which spaces
	/// consecutive banners four seconds apart.
	/// </summary>
	public System.Collections.IEnumerator AddMsg(string s)
	{
		GameObject achievementsRoot = (GameObject) Instantiate(Resources.Load("Prefabs/AchievementsRoot"));
		achievementsRoot.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<UILabel>().text = s; 
		if(GetAudioSettings())
			achievementsRoot.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.FindChild("SoundAchievement").gameObject.audio.enabled = true;
		else
			achievementsRoot.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.FindChild("SoundAchievement").gameObject.audio.enabled = false;
		yield return new WaitForSeconds(4.0f);
	}
	
	/// <summary>
	/// Count is read on every pass, so messages queued while the banners run are shown before the
	/// list is cleared and the flag released.
	/// </summary>
	IEnumerator CallMessage()
	{
		
			for(int i = 0; i < Messages.Count; i++)
			{
				yield return StartCoroutine("AddMsg", Messages[i]);		
			}
			Messages.Clear();
			MessageCalled = false;
	}
	
	/// <summary>
	/// Global token count, kept apart from the per-world counts; 0 when never set.
	/// </summary>
	public int GetTokens()
	{
		if(PlayerPrefs.HasKey("Tokens"))
			return PlayerPrefs.GetInt("Tokens");
		else
			return 0;			
	}

    /// <summary>
    /// Per-world token count for worlds 1 to 3; any other ID gives 0.
    /// </summary>
    public int GetTokensByWorldId(int wID)
    {
        if (wID == 1)
        {
            if (PlayerPrefs.HasKey("tokensWorld1"))
                return PlayerPrefs.GetInt("tokensWorld1");
            else
                return 0;

        }
        else if (wID == 2)
        {
            if (PlayerPrefs.HasKey("tokensWorld2"))
                return PlayerPrefs.GetInt("tokensWorld2");
            else
                return 0;

        }
        else if (wID == 3)
        {
            if (PlayerPrefs.HasKey("tokensWorld3"))
                return PlayerPrefs.GetInt("tokensWorld3");
            else
                return 0;

        }
        return 0;
    }
	
	/// <summary>
	/// Reads the stored count, adds one, caches it in tokens and saves.
	/// </summary>
	public void AddTokens()
	{
		Debug.Log("Adding Token");
		tokens = GetTokens();
		tokens++;
		PlayerPrefs.SetInt("Tokens", tokens);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Increments only the per-world counter; the global count from AddTokens is a separate key, so
    /// callers that need both must call both. IDs outside 1 to 3 change nothing.
    /// </summary>
    public void AddTokensByWorld(int wID)
    {
        if (wID == 1)
        {
            Debug.Log("Add Token To World 1");
            tokenWorld1 = GetTokensByWorldId(wID);
            tokenWorld1++;
            PlayerPrefs.SetInt("tokensWorld1", tokenWorld1);
            PlayerPrefs.Save();
        }
        if (wID == 2)
        {
            Debug.Log("Add Token To World 2");
            tokenWorld2 = GetTokensByWorldId(wID);
            tokenWorld2++;
            PlayerPrefs.SetInt("tokensWorld2", tokenWorld2);
            PlayerPrefs.Save();
        
        }
        if (wID == 3)
        {
            Debug.Log("Add Token To World 3");
            tokenWorld3 = GetTokensByWorldId(wID);
            tokenWorld3++;
            PlayerPrefs.SetInt("tokensWorld3", tokenWorld3);
            PlayerPrefs.Save();
        }

    }
	
	public int GetNinjas()
	{
		if(PlayerPrefs.HasKey("Ninjas"))
			return PlayerPrefs.GetInt("Ninjas");
		else
			return 0;			
	}
	
	/// <summary>
	/// Adds i to the stored ninja count, caches it in ninja and saves.
	/// </summary>
	public void AddNinjas(int i)
	{
		ninja = GetNinjas();
		ninja+= i;
		PlayerPrefs.SetInt("Ninjas", ninja);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Subtracts one from the stored ninja count and saves, the reverse of AddNinjas.
	/// </summary>
	public void UseNinja()
	{
		ninja = GetNinjas();
		ninja-= 1;
		PlayerPrefs.SetInt("Ninjas", ninja);
		PlayerPrefs.Save();
	}
}
