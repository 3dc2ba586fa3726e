/*
 * Runs one gameplay scene: it picks the player's car from saved preferences, turns on the saved
 * level with its spawn point and time limit, and counts elapsed time on a slider until game over.
 * Awake must run before Start, because Start moves the activeCar chosen in Awake. Game over, level
 * complete and pause all freeze play the same way: they set the time scale near zero, mute audio,
 * hide the coins and minimap, show a panel and call Advertisement.Show. Resume undoes this, and
 * MainMenu and NextFunc store a static flag before loading scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to the latest instance, so other scripts can reach this manager, for example to
	/// call LevelCompleteFunc.
	/// </summary>
	public static GameManager instance;

    public GameObject[] MainCam;
	/// <summary>
	/// One-shot guards for the end and pause handlers, reset to true in Awake for each scene load.
	/// </summary>
	private bool Once;
	bool levelCompleteCheck;
    public GameObject Animator;
    Animator Anim;
    GameObject Player;
    string CarName;
    int Pref;
    GameObject PlayerCar;
    int LevelNo;
    public GameObject[] levels;//all levels list
    public GameObject[] spawnPoint;
    public Slider TimeSlider;
	public GameObject PausePanel;
	public GameObject LevelCompletePanel;
	public GameObject GameOverPanel;
    bool ShowGameOver;
    bool LevelComplete;
    /// <summary>
    /// Static, so the value set by MainMenu (0) or NextFunc (1) is still there after
    /// Application.LoadLevel replaces the scene.
    /// </summary>
    public static int Next;
    public GameObject MiniMap;

	public GameObject activeCar;
	public GameObject[] cars;
   
   
    public GameObject coins;
   
	bool gameOver_check;
	bool levelComplete_Check;
	bool pause_check;

    // Use this for initialization
    void Awake()
    {
		// Time scale and volume are reset here because the end and pause handlers leave them near
		// zero, and those settings carry over when a scene loads.
		instance = this;
		gameOver_check = true;
		levelComplete_Check = true;
		pause_check = true;
		levelCompleteCheck = true;

        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        LevelNo = PlayerPrefs.GetInt("Level", 1);
        ShowGameOver = true;
        LevelComplete = true;

	

		// A saved Car value of 1 selects cars[0] and MainCam[0], and 2 selects cars[1] and
		// MainCam[1]; any other value leaves activeCar as it was assigned in the Inspector.
		if(PlayerPrefs.GetInt("Car") == 1) {
			activeCar = cars [0];
            MainCam[0].SetActive(true);

        }
        else if(PlayerPrefs.GetInt("Car") == 2) {
			activeCar = cars [1];
            MainCam[1].SetActive(true);
        }
        activeCar.SetActive(true);
    }




    void Start()
    {
		
        // LevelNo n (1 to 15) turns on levels[n-1] and places the car at spawnPoint[n-1];
        // TimeSlider.maxValue is that level's time limit in seconds, because Update adds
        // Time.deltaTime to the slider. A LevelNo outside 1 to 15 turns on no level and leaves the
        // car where it is.
        if (LevelNo == 1)
        {
			TimeSlider.maxValue = 200;
            levels[0].SetActive(true);
			activeCar.transform.position = spawnPoint [0].transform.position;
			activeCar.transform.rotation = spawnPoint [0].transform.rotation;
        }
        else if (LevelNo == 2)
        {
            TimeSlider.maxValue = 180;
            levels[1].SetActive(true);
			activeCar.transform.position = spawnPoint [1].transform.position;
			activeCar.transform.rotation = spawnPoint [1].transform.rotation;
        }
        else if (LevelNo == 3)
        {
			TimeSlider.maxValue = 220;
            levels[2].SetActive(true);
			activeCar.transform.position = spawnPoint [2].transform.position;
			activeCar.transform.rotation = spawnPoint [2].transform.rotation;
        }
        else if (LevelNo == 4)
        {
            TimeSlider.maxValue = 220;
            levels[3].SetActive(true);
			activeCar.transform.position = spawnPoint [3].transform.position;
			activeCar.transform.rotation = spawnPoint [3].transform.rotation;
        }
        else if (LevelNo == 5)
        {
            TimeSlider.maxValue = 220;
            levels[4].SetActive(true);
			activeCar.transform.position = spawnPoint [4].transform.position;
			activeCar.transform.rotation = spawnPoint [4].transform.rotation;
        }
        else if (LevelNo == 6)
        {
            TimeSlider.maxValue = 280;
            levels[5].SetActive(true);
			activeCar.transform.position = spawnPoint [5].transform.position;
			activeCar.transform.rotation = spawnPoint [5].transform.rotation;
        }
        else if (LevelNo == 7)
        {
			TimeSlider.maxValue = 300;
            levels[6].SetActive(true);
			activeCar.transform.position = spawnPoint [6].transform.position;
			activeCar.transform.rotation = spawnPoint [6].transform.rotation;
        }
        else if (LevelNo == 8)
        {
			TimeSlider.maxValue = 300;
            levels[7].SetActive(true);
			activeCar.transform.position = spawnPoint [7].transform.position;
			activeCar.transform.rotation = spawnPoint [7].transform.rotation;
        }
        else if (LevelNo == 9)
        {
			TimeSlider.maxValue = 300;
            levels[8].SetActive(true);
			activeCar.transform.position = spawnPoint [8].transform.position;
			activeCar.transform.rotation = spawnPoint [8].transform.rotation;
        }
        else if (LevelNo == 10)
        {
			TimeSlider.maxValue = 300;
            levels[9].SetActive(true);
			activeCar.transform.position = spawnPoint [9].transform.position;
			activeCar.transform.rotation = spawnPoint [9].transform.rotation;
        }
        else if (LevelNo == 11)
        {
			TimeSlider.maxValue = 280;
            levels[10].SetActive(true);
			activeCar.transform.position = spawnPoint [10].transform.position;
			activeCar.transform.rotation = spawnPoint [10].transform.rotation;
        }
        else if (LevelNo == 12)
        {
			TimeSlider.maxValue = 300;
            levels[11].SetActive(true);
			activeCar.transform.position = spawnPoint [11].transform.position;
			activeCar.transform.rotation = spawnPoint [11].transform.rotation;
        }
        else if (LevelNo == 13)
        {
			TimeSlider.maxValue = 220;
            levels[12].SetActive(true);
			activeCar.transform.position = spawnPoint [12].transform.position;
			activeCar.transform.rotation = spawnPoint [12].transform.rotation;
        }
        else if (LevelNo == 14)
        {
			TimeSlider.maxValue = 180;
            levels[13].SetActive(true);
			activeCar.transform.position = spawnPoint [13].transform.position;
			activeCar.transform.rotation = spawnPoint [13].transform.rotation;
        }
        else if (LevelNo == 15)
        {
			TimeSlider.maxValue = 300;
            levels[14].SetActive(true);
			activeCar.transform.position = spawnPoint [14].transform.position;
			activeCar.transform.rotation = spawnPoint [14].transform.rotation;
        }
			
		   // A saved Settings value of 1 steers with the on-screen wheel, 2 with the
		   // accelerometer; any other value turns both off.
		   RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
		   RCC_Settings.Instance.useSteeringWheelForSteering = PlayerPrefs.GetInt("Settings") == 1;
		   RCC_Settings.Instance.useAccelerometerForSteering = PlayerPrefs.GetInt("Settings") == 2;
    }

    // Update is called once per frame
    void Update()
    {

        // Game over comes slightly before the limit: with maxValue 180 it fires once the value
        // passes 179.5. After the time scale drops to 0.0001, deltaTime shrinks by the same
        // factor, so the slider barely moves.
        TimeSlider.value += Time.deltaTime;
        if (TimeSlider.value > TimeSlider.maxValue-.5f)
        {
				// Update keeps calling this every frame after the limit, but gameOver_check lets
				// its body run only once.
				GameOverFunc ();
        }

    }
    public void GameOverFunc()
    {
		if(gameOver_check) {
			gameOver_check = false;
			print ("Game Over");
			coins.SetActive (false);
			GameOverPanel.SetActive (true);
			MiniMap.SetActive (false);
			Time.timeScale = 0.0001f;
			AudioListener.volume = 0f;
			Advertisement.Show ();
		}
       
    }

    /// <summary>
    /// Freezes and mutes play like the other end handlers, but shows no panel; RewardedCancelFunc
    /// reverses it.
    /// </summary>
    void RewardedFunc()
    {
		coins.SetActive (false);
		MiniMap.SetActive (false);
        Time.timeScale = 0.0001f;
        AudioListener.volume = 0f;
    }
    void RewardedCancelFunc()
    {
		coins.SetActive (true);
		MiniMap.SetActive (true);
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
    }

    public void LevelCompleteFunc()
    {
		

		if(levelComplete_Check) {
			MiniMap.SetActive (false);
			// Progress moves forward only when the level just finished is the highest one
			// unlocked: with Passed 3 and Level 3, Passed becomes 4; replaying Level 2 leaves it
			// at 3.
			if(PlayerPrefs.GetInt("Passed")==PlayerPrefs.GetInt("Level")){
				PlayerPrefs.SetInt ("Passed", PlayerPrefs.GetInt ("Passed") + 1);
			}
			coins.SetActive (false);
			LevelCompletePanel.SetActive (true);
			Time.timeScale = 0.0001f;
			AudioListener.volume = 0f;
			Advertisement.Show ();
		}

	}

	// PAUSE / RESUME / RESTART / GO TO MAIN MENU

	public void Pause() {
		if (pause_check) {
			coins.SetActive (false);
			MiniMap.SetActive (false);
			Time.timeScale = 0.00001f;
			PausePanel.SetActive (true);
			AudioListener.volume = 0f;
			Advertisement.Show ();
		}
	}

	public void Resume() {
		coins.SetActive (true);
		MiniMap.SetActive (true);
		Time.timeScale = 1f;
		PausePanel.SetActive (false);
		AudioListener.volume = 1f;
	}


	public void Restart() {
		// Reloads the gameplay scene by name; Awake in the new scene sets the time scale and
		// volume again as well.
		Application.LoadLevelAsync ("GamePlay 2");
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
	}

	public void MainMenu() {
		Next = 0;
		Application.LoadLevel (1);
	}

	public void NextFunc() {
		Next = 1;
		Application.LoadLevel (1);
	}

   
}
