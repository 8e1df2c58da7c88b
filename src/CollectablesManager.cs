/*
 * Loads the collectable list once from GameManager.instance.db at construction and answers lookups
 * on it by name, ID, world or level, each a linear scan in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectablesManager
{
	public List<CollectableInfo> collectables;
	
	public CollectablesManager(){
		collectables = GameManager.instance.db.getCollectables ();
	}

	/// <summary>
	/// Returns the first entry with an equal name, or null; any later entries with the same name
	/// are never reached.
	/// </summary>
	public CollectableInfo getCollectableByName(string collectableName) {
		for (int c = 0; c < collectables.Count; ++c) {
			if(collectables[c].collectableName == collectableName){
				return collectables[c];
			}		
		}   	
		
		return null;
	}

	public CollectableInfo getCollectableByID(int collectableID) {
		for (int c = 0; c < collectables.Count; ++c) {
			if(collectables[c].collectableID == collectableID){
				return collectables[c];
			}		
		}   		
		return null;
	}

	/// <summary>
	/// Builds a new list on each call and keeps the source order; returns an empty list, not null,
	/// when nothing matches.
	/// </summary>
	public List<CollectableInfo> getCollectablesByWorldID(int worldID) {

		List<CollectableInfo> tempCollectableList = new List<CollectableInfo> ();
		for (int c = 0; c < collectables.Count; ++c) {
			
			// Checks whether the world class is the specified
			if(collectables[c].worldID == worldID){
				// Add the element to the list
				tempCollectableList.Add(collectables[c]);
			}		
		}   
        
		return tempCollectableList;
	}

	public List<CollectableInfo> getCollectablesByLevelID(int levelID) {
        List<CollectableInfo> tempCollectableList = new List<CollectableInfo>();
		for (int c = 0; c < collectables.Count; ++c) {
			if(collectables[c].levelID == levelID){
                tempCollectableList.Add(collectables[c]);
			}		
		}
		return tempCollectableList;
    }      
}
