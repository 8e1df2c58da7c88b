/*
 * Loads all worlds through a new DatabaseGetter at construction and looks them up by name or ID,
 * returning the first match in list order or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldManager {
	public List<WorldInfo> worlds = new List<WorldInfo>();
	
	public WorldManager(){
		DatabaseGetter db = new DatabaseGetter();
		worlds = db.getWorlds();
	}
	
	public WorldInfo getWorldByName(string worldName){
		for(int i = 0; i< worlds.Count; i++){
			if(worlds[i].worldName == worldName){
				return worlds[i];
			}
		}
		return null;
	}
	
	public WorldInfo getWorldByID(int worldID){
		for(int i = 0; i< worlds.Count; i++){
			if(worlds[i].worldID == worldID){
				return worlds[i];
			}
		}
		return null;
	}
	
	public int getStarsToUnlockByID(int worldID){
		for(int i = 0; i< worlds.Count; i++){
			if(worlds[i].worldID == worldID){
				return worlds[i].starsToUnlock;
			}
		}
		// A missing world gives 0, the same value as a world that needs no stars to unlock.
		return 0;
	}

}
