/*
 * Holds the tutorial list from the database object on GameManager.instance and looks tutorials up
 * by ID with a linear scan, returning the first match or null. Unlike the level and world managers
 * it makes no DatabaseGetter of its own, so GameManager.instance and its db must exist before it
 * is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager {

	public List<TutorialInfo> tutorials = new List<TutorialInfo>();

	public TutorialManager(){
		tutorials = GameManager.instance.db.getTutorials();
	}
	
	public TutorialInfo getTutorialByID(int tutorialID){
		for(int i= 0;i<tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i];
			}
		}
		return null;
	}
	
	public string getTutorialNameByID(int tutorialID){
		for(int i= 0;i<tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i].tutorialName;
			}
		}
		return null;
	}
	
	public string getTutorialTitleByID(int tutorialID){
		for(int i= 0;i<tutorials.Count;i++){
			if(tutorials[i].tutorialID == tutorialID){
				return tutorials[i].tutorialTitle;
			}
		}
		return null;
	}
	
}
