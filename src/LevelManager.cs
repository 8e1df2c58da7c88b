/*
 * Loads every level record once through DatabaseGetter and answers each lookup by scanning that
 * list in order. The first match wins, so a duplicated name or ID always resolves to the earlier
 * entry. Object lookups give null when nothing matches, and the int getters give 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager {

	public List<LevelInfo> levels = new List<LevelInfo>();

	public LevelManager(){
		DatabaseGetter db = new DatabaseGetter();
		// The database result replaces the empty list from the field initializer.
		levels = db.getLevels();
	}

	public LevelInfo getLevelByName(string levelName){
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].levelName == levelName){
				return levels[i];
			}
		}
		return null;
	}
	
	public LevelInfo getLevelByID(int levelID){
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].levelID == levelID){
				return levels[i];
			}
		}
		return null;
	}
	
	public List<LevelInfo> getAllLevel(){
		// Returns the field itself, not a copy, so a caller that adds or removes entries changes
		// what every lookup here sees.
		return this.levels;
	}
	
	public List<LevelInfo> getLevelsByWorldID(int worldID){
		// Always a new list, which is empty when the world has no levels.
		List<LevelInfo> list = new List<LevelInfo>();
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].worldID == worldID){
				list.Add (levels[i]);
			}
		}
		return list;
	}
	
	public int getNumberOfBallsByID(int levelID){
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].levelID == levelID){
				return levels[i].numberOfBalls;
			}
		}
		return 0;
	}
	
	public int getWorldIDByID(int levelID){
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].levelID == levelID){
				return levels[i].worldID;
			}
		}
		return 0;
	}
	
	public int getLevelTimeByID(int levelID){
		for(int i = 0; i< levels.Count; i++){
			if(levels[i].levelID == levelID){
				return levels[i].levelTime;
			}
		}
		return 0;
	}
	
	public int getTutorialIDByLevelID(int levelID){
		for(int i=0; i < levels.Count;i++){
			if(levels[i].levelID == levelID){
				return levels[i].tutorialID;
			}
		}
		return 0;
	}
	
	
}
