/*
 * Loading screen that starts the scene load and an ad on the first frame, then shows load progress
 * on a slider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class loadingGamePlay : MonoBehaviour {
	public Slider loadSlider;
	public float loadTime;
	int check;

	int level;
	AsyncOperation async;

	// Use this for initialization
	void Start () {
		loadSlider.value = 0;
		level = PlayerPrefs.GetInt ("Level",1);
		check = 0;
	}
	
	// Update is called once per frame
	void Update () {

		// check makes the load and ad start only once.
		if (check == 0) {
			async = Application.LoadLevelAsync ("GamePlay 2");
			Advertisement.Show ();
			check = 1;
		}
		// progress runs from 0 toward 1 as the scene loads.
		loadSlider.value = async.progress;

	}
}
