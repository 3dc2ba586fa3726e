using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test counts only its own output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.Next = 0;
        Time.time = 0;
        Console.SetOut(output);
    }

    static void Menu(params string[] lines)
    {
        // Open(1) builds the menu and runs its first zero-second frame before any command.
        Program.Open(1);
        Run(lines);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The quit result is ignored here; QuitEndsTheProgram calls Program.Run directly to
            // read it.
            Program.Run(line);
        }
    }

    // From the menu: choose the level, load, and run the level's first frame.
    static void Play(int level) => Menu("click MenuManager PlayLevel " + level, "click MenuManager SelectButton", "frames 1 0.1");

    /// <summary>
    /// Shows the car panel and steps from car 1 to car 2. Because Get prefers active objects,
    /// "Select" afterwards resolves to panel "2"'s Select.
    /// </summary>
    static void ShowCar2() => Run("click carSelection SetActive true", "click MenuManager thisWeapon 1", "click MenuManager NextWeapon 2", "frames 1 0.1");

    static bool Active(string name) => Program.Get(name).activeInHierarchy;
    static T Part<T>(string name) => Program.Get(name).GetComponent<T>();
    static bool Enabled<T>(string name) where T : Behaviour => Part<T>(name).enabled;
    /// <summary>
    /// Counts inactive objects too. Destroyed objects leave GameObject.all, so after destruction
    /// the count is 0.
    /// </summary>
    static int Count(string name) => GameObject.all.Count(g => g.name == name);
    int Ads() => output.ToString().Split('\n').Count(l => l.StartsWith("Advertisement"));

    [Fact]
    public void MenuOpensOnLevelSelectionWithSavedProgressAndBoughtCar()
    {
        // Saved Passed 3 is expected to make Level1 to Level3 interactable but not Level4. "2" set
        // to "Unlocked" marks car 2 as already bought.
        PlayerPrefs.SetInt("Coins", 500);
        PlayerPrefs.SetInt("Passed", 3);
        PlayerPrefs.SetString("2", "Unlocked");
        GameManager.Next = 1;
        Menu("frames 1 0.1");
        Assert.Equal("500", Part<Text>("Coins").text);
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("Mainmenu"));
        Assert.True(Part<Button>("Level3").interactable);
        Assert.False(Part<Button>("Level4").interactable);
        Assert.True(Program.Get("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Enabled<Button>("Level4"));
        ShowCar2();
        // Get throws only when no object of that name is left, so Buy is expected to be gone.
        Assert.Throws<ArgumentException>(() => Program.Get("Buy"));
        Assert.True(Enabled<Image>("Select"));
        Assert.False(Active("GunPrice"));
    }

    [Fact]
    public void MenuOpensOnMainPanelWithOnlyTheFirstLevel()
    {
        Menu();
        Assert.True(Active("Mainmenu"));
        Assert.False(Active("LevelSelection"));
        // With no saved progress, the menu is expected to store Passed as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Passed"));
        Assert.True(Part<Button>("Level1").interactable);
        Assert.False(Part<Button>("Level2").interactable);
    }

    [Fact]
    public void ChoosingALevelShowsCarSelection()
    {
        Menu("click MenuManager PlayLevel 4");
        Assert.True(Active("carSelection"));
        Assert.False(Active("LevelSelection"));
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
        Run("click MenuManager SelectLevel 5");
        Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        Assert.True(Active("CarModel1"));
        Assert.False(Active("CarModel2"));
        Run("click LevelSelection SetActive true", "click Mainmenu SetActive false", "click MenuManager Play");
        Assert.True(Active("Mainmenu"));
        Assert.False(Active("LevelSelection"));
    }

    [Fact]
    public void BrowsingSwitchesTheTwoCars()
    {
        Menu("click MenuManager SelectLevel 1", "click MenuManager Next", "click MenuManager Next");
        Assert.False(Active("CarModel1"));
        Assert.True(Active("CarModel2"));
        Run("click MenuManager Back", "click MenuManager BackToMain");
        Assert.True(Active("CarModel1"));
        Assert.False(Active("CarModel2"));
        Run("click MenuManager thisWeapon 1", "click MenuManager NextWeapon 2");
        // The car panels are named "1" and "2", and activeSelf reads the panel's own flag.
        Assert.False(Active("CarModel1") || Program.Get("1").activeSelf);
        Assert.True(Active("CarModel2") && Program.Get("2").activeSelf);
        Run("click MenuManager PrevWeapon 1");
        Assert.True(Active("CarModel1") && Program.Get("1").activeSelf);
    }

    [Fact]
    public void BuyingACarSpendsItsPriceOnlyWhenTheCoinsCoverIt()
    {
        // The price text is "300". With 299 coins nothing is spent; with 500, 200 are left. Prefs
        // persist between the two rounds.
        foreach (var (coins, left, bought) in new[] { (299, 299, false), (500, 200, true) })
        {
            PlayerPrefs.SetInt("Coins", coins);
            Menu();
            ShowCar2();
            Run("click MenuManager BuyWeapon Buy");
            Assert.Equal(left, PlayerPrefs.GetInt("Coins"));
            Assert.Equal(bought ? "Unlocked" : "", PlayerPrefs.GetString("2"));
            Assert.Equal(!bought, Active("Buy") && Enabled<Image>("GunPrice"));
            Assert.Equal(bought, Enabled<Image>("Select"));
        }
    }

    [Fact]
    public void PickingACarLoadsTheLevelOnTheNextFrame()
    {
        Menu("click MenuManager PlayLevel 1");
        ShowCar2();
        Run("click MenuManager SelectWeapon Select", "click MenuManager SelectButton");
        Assert.Equal(2, PlayerPrefs.GetInt("Car"));
        Assert.True(Active("Loading") && Enabled<Text>("Loading"));
        // SelectButton alone does not load the scene. The next frame asks for it, and OpenAsked
        // opens it after that frame, showing one ad.
        Assert.DoesNotContain("Scene: GamePlay 2", output.ToString());
        Run("frames 1 0.1");
        Assert.Contains("Scene: GamePlay 2", output.ToString());
        Assert.Equal(1, Ads());
        Assert.True(Active("Car2"));
    }

    [Fact]
    public void ControlStyleReachesTheLevel()
    {
        // Each tuple gives the click name, the expected Settings pref and the expected wheel and
        // tilt flags.
        foreach (var (style, setting, wheel, tilt) in new[] { ("Tilt", 2, false, true), ("Steering", 1, true, false), ("LeftRight", 0, false, false) })
        {
            Menu("click MenuManager " + style);
            Assert.Equal(setting, PlayerPrefs.GetInt("Settings"));
            Play(1);
            Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
            Assert.Equal(wheel, RCC_Settings.Instance.useSteeringWheelForSteering);
            Assert.Equal(tilt, RCC_Settings.Instance.useAccelerometerForSteering);
        }
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Menu();
        Assert.True(Program.Run("click MenuManager Play"));
        Assert.False(Program.Run("click MenuManager QuitAll"));
    }

    [Fact]
    public void LevelStartPicksTheCarAndItsCamera()
    {
        // Car 2 in level 2 should stand at Spawn2, (20, 0, 10), with a time limit of 180.
        PlayerPrefs.SetInt("Car", 2);
        Play(2);
        Assert.True(Active("Car2") && Active("Cam2") && Active("Level2"));
        Assert.False(Active("Car1") || Active("Cam1") || Active("Level1"));
        Assert.Equal(Program.Get("Spawn2").transform.position, Program.Get("Car2").transform.position);
        Assert.Equal(180, Part<Slider>("TimeSlider").maxValue);
    }

    [Fact]
    public void CarOutsideOneAndTwoKeepsCar1WithNoCamera()
    {
        PlayerPrefs.SetInt("Car", 3);
        // Opens the level directly, skipping the menu, so no level was chosen in the prefs.
        Program.Open("GamePlay 2");
        Assert.True(Active("Car1"));
        Assert.False(Active("Car2") || Active("Cam1") || Active("Cam2"));
    }

    [Fact]
    public void EachLevelOpensAtItsSpawnWithItsTimeLimit()
    {
        // The time limit of each level, with level n at index n-1.
        int[] limits = { 200, 180, 220, 220, 220, 280, 300, 300, 300, 300, 280, 300, 220, 180, 300 };
        PlayerPrefs.SetInt("Car", 1);
        for (int level = 1; level <= 15; level++)
        {
            PlayerPrefs.SetInt("Level", level);
            Program.Open("GamePlay 2");
            Assert.Equal(limits[level - 1], Part<Slider>("TimeSlider").maxValue);
            // Exactly one of the fifteen levels is expected to be active.
            Assert.Equal(1, Enumerable.Range(1, 15).Count(i => Active("Level" + i)));
            Assert.True(Active("Level" + level) && Active("Cam1"));
            Assert.Equal(Program.Get("Spawn" + level).transform.position, Program.Get("Car1").transform.position);
        }
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGame()
    {
        Play(1);
        // The first long frame stays within level 1's limit of 200; the 0.2 more is expected to
        // end the game.
        Run("frames 1 199.4");
        Assert.False(Active("GameOverPanel"));
        Run("frames 1 0.2");
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("Coins") || Active("MiniMap"));
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        // Two ads: one from the load and one at game over. Later frames are expected to add none.
        Assert.Equal(2, Ads());
        Run("frames 2 0.1");
        Assert.Equal(2, Ads());
    }

    [Fact]
    public void RingsGiveCoinsShowTheNextAndVanish()
    {
        PlayerPrefs.SetInt("Coins", 100);
        Play(1);
        // Passing Ring1 is expected to raise the coins from 100 to 150 and reveal Ring2.
        Run("enter Body1 Ring1");
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("150", Part<Text>("Coins").text);
        Assert.True(Active("Ring2"));
        // The ring's marker shrinks once it is left. The ring itself is expected to stay until 0.5
        // seconds of scaled time have passed.
        Run("exit Body1 Ring1", "frames 1 0.4");
        Assert.Equal(0, Part<bl_MiniMapItem>("Ring1").Size);
        Assert.True(Active("Ring1"));
        Run("frames 1 0.1");
        Assert.False(Active("Ring1"));
    }

    [Fact]
    public void FinishingOnlyTheFurthestLevelUnlocksTheNext()
    {
        // Finishing level 3 with Passed 3 gives 4, while level 2 leaves it at 3. Each round shows
        // two ads, one from the load and one at completion, for four in all.
        foreach (var (level, passed) in new[] { (3, 4), (2, 3) })
        {
            PlayerPrefs.SetInt("Passed", 3);
            Play(level);
            Run("enter Body1 Ring1", "enter Body1 Ring2", "enter Body1 Finish");
            Assert.Equal(passed, PlayerPrefs.GetInt("Passed"));
            Assert.True(Active("LevelCompletePanel"));
            Assert.Equal(0.0001f, Time.timeScale);
        }
        Assert.Equal(4, Ads());
        PlayerPrefs.SetInt("Passed", 15);
        Play(15);
        Run("enter Body1 Ring1", "enter Body1 Ring2", "enter Body1 Finish", "click GameManager NextFunc");
        Assert.Equal(16, PlayerPrefs.GetInt("Passed"));
        // Call prints a script exception's type name, which ends in "Exception" for exceptions
        // such as IndexOutOfRangeException, so this checks that NextFunc after level 15 printed
        // none.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void PlayerHitsDamageAndFinallyStopAnOpponent()
    {
        Play(1);
        // Hits of 30 and 10 are expected to leave Damage1 at 0.4 but show only one floating text,
        // "30  Hit", at the car's position.
        Run("hit Car1 Opponent1 30", "hit Car1 Opponent1 10");
        Assert.Equal(0.4f, Part<Slider>("Damage1").value, 4);
        Assert.Equal(1, Count("FloatingText"));
        Assert.Equal("30  Hit", Part<Text>("FloatingText").text);
        Assert.Equal(Program.Get("Car1").transform.position, Program.Get("FloatingText").transform.position);
        Assert.True(Part<AudioSource>("Crash Sound AudioSource").isPlaying);
        Assert.False(Active("Flame1"));
        // After 1.5 seconds a 40 hit shows a second text and lights Flame1.
        Run("frames 1 1.5", "hit Car1 Opponent1 40");
        Assert.Equal(2, Count("FloatingText"));
        Assert.True(Active("Flame1"));
        Run("hit Car1 Opponent1 20", "hit Car1 Opponent1 20");
        Assert.False(Enabled<RCC_CarControllerV3>("Opponent1") || Enabled<RCC_AICarController>("Opponent1"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        // The stopped opponent is expected to last 4.9 seconds and be destroyed by 5.
        Run("frames 1 4.9");
        Assert.True(Active("Opponent1"));
        Run("frames 1 0.1");
        Assert.Equal(0, Count("Opponent1"));
    }

    [Fact]
    public void HitFromAnotherObjectAddsNoDamage()
    {
        Play(1);
        // The colliding object is another opponent, not the player's car, so no damage is
        // expected.
        Run("hit Opponent2 Opponent1 99");
        Assert.Equal(0, Part<Slider>("Damage1").value);
        Assert.Equal(0, Count("FloatingText"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        Play(1);
        // A 100-second frame while paused is expected to move the time slider less than 0.01.
        Run("click GameManager Pause", "frames 1 100");
        Assert.True(Active("PausePanel"));
        Assert.False(Active("Coins") || Active("MiniMap"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Part<Slider>("TimeSlider").value < 0.01f);
        Assert.Equal(2, Ads());
        Run("click GameManager Resume");
        Assert.False(Active("PausePanel"));
        Assert.True(Active("Coins") && Active("MiniMap"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void LeavingALevelOpensTheAskedScene()
    {
        Play(1);
        Run("click GameManager Pause", "click GameManager Restart");
        // Restart prints "Scene: GamePlay 2" a second time.
        Assert.Equal(2, output.ToString().Split("Scene: GamePlay 2").Length - 1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Run("click GameManager MainMenu");
        Assert.True(Active("Mainmenu"));
        Assert.False(Active("LevelSelection"));
        Play(1);
        Run("click GameManager NextFunc");
        Assert.False(Active("Mainmenu"));
        Assert.True(Active("LevelSelection"));
    }

    [Fact]
    public void LevelCompleteRaisesProgressOnlyAtItsLevel()
    {
        Play(2);
        Run("click LevelEnd LevelCompleteFunc");
        // Completing level 2 is expected to leave BussLevelCompleted at 0, while completing level
        // 1 sets it to 2.
        Assert.Equal(0, PlayerPrefs.GetInt("BussLevelCompleted"));
        Play(1);
        Run("click LevelEnd LevelCompleteFunc");
        Assert.Equal(2, PlayerPrefs.GetInt("BussLevelCompleted"));
    }
}
