/*
 * Decides which achievements to unlock by comparing play counters against thresholds. The
 * constructor loads the achievement list once from GameManager.instance.db. Each check then looks
 * up a threshold by ID with getAchievementByID and reads a counter from GameManager, PlayerPrefs
 * or the star totals. It asks the database whether the achievement is already unlocked before
 * calling updateAchievements. CheckForAchievements runs every category after a level and passes
 * the level ID only to the star check. Tiered categories use an else-if ladder from the hardest
 * tier down, so one call unlocks at most one tier; wood is the exception and tests both of its
 * tiers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager
{
	/// <summary>
	/// Filled once by the constructor and searched by getAchievementByID for every threshold; the
	/// checks read only the amount field of each entry.
	/// </summary>
	public List<AchievementsInfo> achievements;

	public AchievementsManager(){
		// GameManager.instance and its db must already exist when this object is built, because
		// the list is read here and nowhere else in the class.
		achievements = GameManager.instance.db.getAchievements ();
	}
	
	/// <summary>
	/// Linear scan that returns the first entry with a matching ID, or null when none matches;
	/// every check reads .amount from the result, so each ID used below must be in the loaded list.
	/// </summary>
	public AchievementsInfo getAchievementByID(int achievementID) {
		for (int c = 0; c < achievements.Count; ++c) {
			if(achievements[c].achievementID == achievementID){
				return achievements[c];
			}		
		}   		
		return null;
	}

	/// <summary>
	/// levelID feeds only the star check; every other check reads running totals that do not depend
	/// on the level just played.
	/// </summary>
	public void CheckForAchievements(int levelID) {
		CheckForStarsAchievements (levelID);
		CheckForBallsAchievements ();
		CheckForBombsAchievements ();
		CheckForLaserAchievements ();
		CheckForOilAchievements ();
		CheckForPortalsAchievements ();
		CheckForSpikesAchievements ();
		CheckForWoodAchievements ();
		CheckForGamePlayedAchievements ();
		CheckForRestartsAchievements ();
		CheckForSuperNinjaAchievements ();
		CheckForMultiballAchievements ();
		CheckForPlantsAchievements ();
		CheckForLoseGamesAchievements ();
	}
	
	
	// Unlock stars achievements
	private void CheckForStarsAchievements(int levelID)
	{
		// Stars are totalled over the whole world that contains the level, not just that level, so
		// finishing any level of a world re-evaluates that world's tiers.
		int worldID = GameManager.instance.lvlManager.getWorldIDByID (levelID);
		List<LevelInfo> tempLevels = GameManager.instance.lvlManager.getLevelsByWorldID (worldID);
		int totalStars = 0;
		for(int i = 0; i < tempLevels.Count; i++)
		{
			totalStars += GameManager.instance.db.getNumberOfStars(tempLevels[i].levelID);
		}
		
		// Only worlds 1 and 2 have star achievements; any other world ID falls to default and
		// unlocks nothing, although the star total has already been computed.
		switch (worldID)
		{
		case 1:
			int tokensWorld1 = GameManager.instance.GetTokensByWorldId(worldID);
			// Each token of the world counts as three stars and is taken off the total before the
			// comparison. Example: 50 stars and 4 tokens give 50 - 12 = 38, which reaches a
			// 30-star tier with amount 30 but not a 60-star one.
			tokensWorld1 *= 3;
			Debug.Log("Unlocking in 1");
			// The ladder starts at the highest tier, so when the adjusted total passes several
			// thresholds at once, this call unlocks only the highest one met.
			if(totalStars-tokensWorld1 >= this.getAchievementByID (AchievementsIDs.GET_ALL_STARS_IN_WORLD_1).amount)
			{
				// Checking the unlocked state first keeps a tier that was already granted from
				// being written again each time a level of this world is finished.
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_ALL_STARS_IN_WORLD_1) == 0 )
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_ALL_STARS_IN_WORLD_1); 
				}																					
			}
			else if(totalStars-tokensWorld1 >= this.getAchievementByID (AchievementsIDs.GET_60_STARS_IN_WORLD_1).amount)
			{
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_60_STARS_IN_WORLD_1) == 0)
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_60_STARS_IN_WORLD_1);
				}
			}
			else if(totalStars-tokensWorld1 >= this.getAchievementByID (AchievementsIDs.GET_30_STARS_IN_WORLD_1).amount)
			{
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_30_STARS_IN_WORLD_1) == 0)
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_30_STARS_IN_WORLD_1); 
				}
			}
			break;
		case 2:
			// Same ladder as world 1, using world 2's token count and world 2's achievement IDs.
			int tokensWorld2 = GameManager.instance.GetTokensByWorldId(worldID);
			tokensWorld2*=3;
			Debug.Log("Unlocking in 2");
			if(totalStars-tokensWorld2 >= this.getAchievementByID (AchievementsIDs.GET_ALL_STARS_IN_WORLD_2).amount)
			{
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_ALL_STARS_IN_WORLD_2) == 0)
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_ALL_STARS_IN_WORLD_2);
				}
			}
			else if(totalStars-tokensWorld2 >= this.getAchievementByID (AchievementsIDs.GET_60_STARS_IN_WORLD_2).amount)
			{
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_60_STARS_IN_WORLD_2) == 0)
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_60_STARS_IN_WORLD_2); 
				}
			}
			else if(totalStars-tokensWorld2 >= this.getAchievementByID (AchievementsIDs.GET_30_STARS_IN_WORLD_2).amount)
			{
				if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.GET_30_STARS_IN_WORLD_2) == 0)
				{
					GameManager.instance.db.updateAchievements(AchievementsIDs.GET_30_STARS_IN_WORLD_2); 
				}
			}
			break;
		default:
			break;
		}
	}
	
	// Unlock OilStain achievements
	public void CheckForOilAchievements()
	{
		// Once the top oil tier is unlocked, the method returns before reading the counter, and
		// the lower tiers are no longer tested.
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.COLLECT_2000_OIL) == 1) 
		{
			return;
		} 
		// Send the most difficult achievement to the database
		if (GameManager.instance.OilCollected >= this.getAchievementByID (AchievementsIDs.COLLECT_2000_OIL).amount) 
		{
			if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.COLLECT_2000_OIL) == 0) {
				GameManager.instance.db.updateAchievements (AchievementsIDs.COLLECT_2000_OIL);
			}
		} 
		else if (GameManager.instance.OilCollected >= this.getAchievementByID (AchievementsIDs.COLLECT_150_OIL).amount)
		{
			if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.COLLECT_150_OIL) == 0) {
				GameManager.instance.db.updateAchievements (AchievementsIDs.COLLECT_150_OIL);
			}
		
		} 
		else if (GameManager.instance.OilCollected >= this.getAchievementByID (AchievementsIDs.COLLECT_90_OIL).amount) {
			if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.COLLECT_90_OIL) == 0) {
				GameManager.instance.db.updateAchievements (AchievementsIDs.COLLECT_90_OIL);
			}
		}	
	}
	
	
	// Unlock Balls achievements
	public void CheckForBallsAchievements()
	{	
		// Same pattern as the oil check with two tiers: the top tier's unlocked state ends the
		// method early, and otherwise the counter is compared from the top tier down.
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.SHOOT_500_BALLS) == 1) 
		{		
			return;		
		}
		// Send the most difficult achievement to the database
		if (GameManager.instance.BallsShot >= this.getAchievementByID (AchievementsIDs.SHOOT_500_BALLS).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.SHOOT_500_BALLS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.SHOOT_500_BALLS); 
			}	
		}
		else if(GameManager.instance.BallsShot >= this.getAchievementByID (AchievementsIDs.SHOOT_300_BALLS).amount)
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.SHOOT_300_BALLS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.SHOOT_300_BALLS); 
			}
		}	
	}
	
	// Unlock Wood achievements
	public void CheckForWoodAchievements()
	{
		// The top wood tier is unlocked only with the lower one, so the early return covers both.
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_100_WOOD_BLOCKS) == 1) 
		{		
			return;		
		}
		// Send the lower achievement to the database
		if (GameManager.instance.WoodBlocks >= this.getAchievementByID (AchievementsIDs.DESTROY_50_WOOD_BLOCKS).amount) 
		{
			// The unlocked check matters here because the lower tier is tested again on every call
			// until the top tier is granted.
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_WOOD_BLOCKS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_50_WOOD_BLOCKS); 
			}	
		}
		
		// Not an else branch: both checks run, so a count past both amounts unlocks both tiers.
		if(GameManager.instance.WoodBlocks >= this.getAchievementByID (AchievementsIDs.DESTROY_100_WOOD_BLOCKS).amount)
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_100_WOOD_BLOCKS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_100_WOOD_BLOCKS); 
			}
		}           
	}

	// Unlock Bomb achievements
	public void CheckForBombsAchievements()
	{
		// Single-tier check: once the bomb achievement is unlocked the method exits early;
		// otherwise the counter is compared with that one amount.
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BOMBS) == 1) 
		{		
			return;		
		}
		// Send the most difficult achievement to the database
		if (GameManager.instance.BombsDestroyed >= this.getAchievementByID (AchievementsIDs.DESTROY_50_BOMBS).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BOMBS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_50_BOMBS); 
			}	
		}
	}

	// Unlock Spikes achievements
	public void CheckForSpikesAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES) == 1) 
		{		
			return;		
		}
		// Send the most difficult achievement to the database
		if (GameManager.instance.SpikesPopped >= this.getAchievementByID (AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES); 
			}	
		}
	}
	
	// Unlock Laser achievements
	public void CheckForLaserAchievements()
	{
		// Two tiers, tested from the 50-ball tier down; the 20-ball tier is reached only while the
		// laser counter is below the top tier's amount.
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS) == 1) 
		{		
			return;		
		}
		// Send the most difficult achievement to the database
		if (GameManager.instance.LaserPopped >= this.getAchievementByID (AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS); 
			}
		}
		else if(GameManager.instance.LaserPopped >= this.getAchievementByID (AchievementsIDs.DESTROY_20_BALLS_WITH_LASERS).amount)
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.DESTROY_20_BALLS_WITH_LASERS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.DESTROY_20_BALLS_WITH_LASERS); 
			}
		}           
	}
	
	// Unlock Portal achievements
	public void CheckForPortalsAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.USE_50_PORTALS) == 1) 
		{		
			return;		
		}
		// Send the most difficult achievement to the database
		if (GameManager.instance.PortalsUsed >= this.getAchievementByID (AchievementsIDs.USE_50_PORTALS).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.USE_50_PORTALS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.USE_50_PORTALS); 
			}	
		}
	}

	public void CheckForGamePlayedAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.PLAY_THE_GAME_99_Times) == 1) 
		{		
			return;		
		}
		
		// PlayerPrefs.GetInt returns 0 when the Played_Game key has never been saved, so a first
		// run reaches no tier here unless an amount is zero or less.
		int playedTimes = PlayerPrefs.GetInt("Played_Game");
		
		// Send the most difficult achievement to the database
		if (playedTimes >= this.getAchievementByID (AchievementsIDs.PLAY_THE_GAME_99_Times).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.PLAY_THE_GAME_99_Times) == 0)
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.PLAY_THE_GAME_99_Times); 
			}
		}
		else if(playedTimes >= this.getAchievementByID (AchievementsIDs.PLAY_THE_GAME_25_Times).amount)
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.PLAY_THE_GAME_25_Times) == 0)
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.PLAY_THE_GAME_25_Times); 
			}
		}
	}
	
	// Unlock restarts achievements
	public void CheckForRestartsAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.RESTART_300_TIMES) == 1) {		
			return;		
		}
		
		// The restart count comes from GameManager rather than PlayerPrefs; the same two-tier
		// ladder then applies, with the 300 tier tested first.
		int restartsValue = GameManager.instance.Restarts;
		// Send the most difficult achievement to the database
		if (restartsValue >= this.getAchievementByID (AchievementsIDs.RESTART_300_TIMES).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.RESTART_300_TIMES) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.RESTART_300_TIMES); 
			}
		}
		else if(restartsValue >= this.getAchievementByID (AchievementsIDs.RESTART_100_TIMES).amount)
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.RESTART_100_TIMES) == 0)
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.RESTART_100_TIMES); 
			}
		}
	}
	
	// Unlock super ninja achievements
	public void CheckForSuperNinjaAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.SUPERNINJA_3_TIMES) == 1) {		
			return;		
		}
		// Single-tier check against the NinjasUsed counter, skipped entirely once unlocked.
		int NinjaValue = GameManager.instance.NinjasUsed;
		// Send the most difficult achievement to the database
		if (NinjaValue >= this.getAchievementByID (AchievementsIDs.SUPERNINJA_3_TIMES).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.SUPERNINJA_3_TIMES) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.SUPERNINJA_3_TIMES); 
			}	
		}
	}
	
	
	// Unlock multiball achievements
	public void CheckForMultiballAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.USE_200_MULTIBALL) == 1) 
		{		
			return;		
		}
		// Single-tier check; the Multiball counter is compared with the one threshold only while
		// that achievement is still locked.
		int multiballValue = GameManager.instance.Multiball;
		// Send the most difficult achievement to the database
		if (multiballValue >= this.getAchievementByID (AchievementsIDs.USE_200_MULTIBALL).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.USE_200_MULTIBALL) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.USE_200_MULTIBALL); 
			}	
		}
	}
	
	// Unlock lost games achievements
	public void CheckForLoseGamesAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.LOSE_200_TIMES) == 1) 
		{		
			return;		
		}
		// Single-tier check on the lost-games counter, with the same early return once unlocked.
		int LostGames = GameManager.instance.LoseGames;
		// Send the most difficult achievement to the database
		if (LostGames >= this.getAchievementByID (AchievementsIDs.LOSE_200_TIMES).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.LOSE_200_TIMES) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.LOSE_200_TIMES); 
			}	
		}
	}
	
	// Unlock plants achievements
	public void CheckForPlantsAchievements()
	{
		if (GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.HIT_200_PLANTS) == 1) 
		{		
			return;		
		}
		// Single-tier check on the plants-hit counter; nothing is written when the achievement is
		// already unlocked.
		int PlantsValue = GameManager.instance.PlantsHit;
		// Send the most difficult achievement to the database
		if (PlantsValue >= this.getAchievementByID (AchievementsIDs.HIT_200_PLANTS).amount) 
		{
			if(GameManager.instance.db.isAchievementUnlocked (AchievementsIDs.HIT_200_PLANTS) == 0 )
			{
				GameManager.instance.db.updateAchievements(AchievementsIDs.HIT_200_PLANTS); 
			}	
		}
	}
	
}
