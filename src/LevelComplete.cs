/*
 * Advances the saved unlocked-level count when the player finishes the newest unlocked level.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour {

	public static LevelComplete Instance;
	void Start () 
	{
		Instance = this;
		current_level = PlayerPrefs.GetInt ("BussLevelCompleted",1);
		levelpanelnumber = PlayerPrefs.GetInt ("Level");
	}
	int current_level;
	int levelpanelnumber;
	void OnTriggerStay(Collider col)
	{

	}
	public void LevelCompleteFunc()
	{
		if (levelpanelnumber == current_level) {
			// Pre-increment saves the next level, e.g. finishing level 3 of 3 stores 4.
			PlayerPrefs.SetInt ("BussLevelCompleted", ++levelpanelnumber);
		}
	}
}
