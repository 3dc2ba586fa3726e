/*
 * Runs the front-end menu. On start it shows the saved coins, opens either the main menu or the
 * level selection panel depending on GameManager.Next, and unlocks level buttons up to the saved
 * "Passed" count. The car preview is driven by Counter: Next, Back, SelectLevel and BackToMain
 * change it and then call SwitchCars. Shop purchases, level, car and control choices are stored in
 * PlayerPrefs, and several handlers find scene objects by name with GameObject.Find.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;



public class MenuManager : MonoBehaviour
{
    public Image[] CarStats;
    public GameObject[] Cars;
    /// <summary>
    /// Index of the previewed car. SwitchCars only reacts to 0 and 1, so the value 6 set elsewhere
    /// leaves both cars as they already are.
    /// </summary>
    private int Counter;
    public Button[] Levels;
    public Text Loading;
    public GameObject Mainmenu;
    public GameObject LevelSelection;
    public GameObject carSelection;
    public GameObject CarParent;
    public Text coins;
    private RewardBasedVideoAd rewardBasedVideo;
    public string rewardedAdID;
    public GameObject ResultImage;

    private bool AdhasShown;

    private void Start()
    {
        coins.text = PlayerPrefs.GetInt("Coins", 0).ToString();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        if (GameManager.Next == 0)
        {
            Mainmenu.SetActive(true);
            LevelSelection.SetActive(false);
        }
        else
        {
            Mainmenu.SetActive(false);
            LevelSelection.SetActive(true);
        }

      

        Counter = 6;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Loading.enabled = false;

        
        SwitchCars();

        // On a fresh install the "Passed" key reads 0. Raising it to 1 makes sure the first level
        // button is always unlocked.
        if (PlayerPrefs.GetInt("Passed") == 0)
        {
            PlayerPrefs.SetInt("Passed", 1);
        }

        // Passed can exceed the buttons once the last level is finished; the rest are skipped.
        for (int i = 0; i < PlayerPrefs.GetInt("Passed") && i < Levels.Length; i++)
        {
            Levels[i].interactable = true;
        }
    }

    public void Next()
    {
        // Caps the preview at index 1, the second car.
        if (Counter < 1)
        {
            Counter += 1;
        }

        SwitchCars();
    }

    public void Back()
    {
        if (Counter > 0)
        {
            Counter -= 1;
        }

        SwitchCars();
    }

    public void SwitchCars()
    {
        switch (Counter)
        {
            case 0:
                Cars[0].SetActive(true);
                Cars[1].SetActive(false);
                break;
            case 1:
                Cars[0].SetActive(false);
                Cars[1].SetActive(true);
                break;
        }
    }


    public void Play()
    {
        Mainmenu.SetActive(true);
        LevelSelection.SetActive(false);
    }

    public void BackToMain()
    {
        Counter = 6;
        SwitchCars();
    }

    public void SelectButton()
    {
        Loading.gameObject.SetActive(true);
        Loading.enabled = true;
    }

    public void SelectLevel(int n)
    {
        // Choosing a level also resets the preview to the first car.
        PlayerPrefs.SetInt("Level", n);
        Counter = 0;
        SwitchCars();
    }
    public void LeftRight()
    {
        PlayerPrefs.SetInt("Settings", 0);
    }
    public void Steering()
    {
        PlayerPrefs.SetInt("Settings", 1);
    }
    public void Tilt()
    {
        PlayerPrefs.SetInt("Settings", 2);
    }
    public void QuitAll()
    {
        Application.Quit();
    }

    public void BuyWeapon(GameObject buyButton)
    {

       

        // The price comes from the displayed label text, so that text must be a plain integer or
        // int.Parse throws. For example, 300 coins and a price of 250 leave 50 coins after the
        // purchase.
        int price = int.Parse(GameObject.Find("GunPrice").GetComponentInChildren<Text>().text);
        if (PlayerPrefs.GetInt("Coins", 0) < price)
        {
            return;
        }

        else
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - price);
            // The unlock flag is keyed by the button's parent name, so each shop item needs its
            // own distinct parent name.
            PlayerPrefs.SetString(buyButton.transform.parent.gameObject.name, "Unlocked");
         

        

            coins.text = PlayerPrefs.GetInt("Coins", 0).ToString();
            buyButton.gameObject.SetActive(false);
            GameObject.Find("GunPrice").GetComponent<Image>().enabled = false;
            GameObject.Find("GunPrice").transform.GetChild(0).gameObject.SetActive(false);
            GameObject.Find("GunPrice").transform.GetChild(1).gameObject.SetActive(false);

            GameObject.Find("Select").GetComponent<Image>().enabled = true;
        }

    }
    public void PlayLevel(int n)
    {
        carSelection.SetActive(true);
        LevelSelection.SetActive(false);
        PlayerPrefs.SetInt("Level", n);

    }

    public void NextWeapon(GameObject next)
    {
        // The object's name is a 1-based car number, so a button named "2" shows Cars[1].
        Cars[int.Parse(next.name) - 1].SetActive(true);
        next.SetActive(true);
    }
    public void thisWeapon(GameObject th)
    {
        Cars[int.Parse(th.name) - 1].SetActive(false);
        th.SetActive(false);

    }
    public void PrevWeapon(GameObject prev)
    {
        Cars[int.Parse(prev.name) - 1].SetActive(true);
        prev.SetActive(true);
    }

    public void SelectWeapon(GameObject thisButton)
    {

        // The parent's name, parsed as an integer, is saved as the chosen car under "Car".
        PlayerPrefs.SetInt("Car", int.Parse(thisButton.transform.parent.gameObject.name));
    }
}
