/*
 * Each frame, enables a level-select button only when its level is at or below the saved "Passed"
 * level, defaulting to 1.
 */
using UnityEngine;

public class LevelIconController : MonoBehaviour {

	public int level;
	int current_level;
	void Start () 
	{
		current_level=PlayerPrefs.GetInt("Passed",1);
		print (PlayerPrefs.GetInt ("Passed"));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		if (level <= current_level) 
		{
			GetComponent<UnityEngine.UI.Button> ().enabled = true;
			// Unlocked icons show their first child and hide the second.
			if (transform.childCount > 0) {
				transform.GetChild (0).gameObject.SetActive (true);
				transform.GetChild (1).gameObject.SetActive (false);
			}
		} else 
		{
			GetComponent<UnityEngine.UI.Button> ().enabled = false;
		}
	}
}
