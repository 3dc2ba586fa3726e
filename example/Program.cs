// The program's start, doing Unity's part: it builds the two scenes with their fields set as the
// editor would, runs frames, sends the physics messages and passes on the player's commands, read
// from standard input one a line (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Opens build index 1, which Open maps to the menu scene. It then runs one command per input
    /// line until input ends or Run reports a quit request; the loop body is empty because all the
    /// work is in the condition.
    /// </summary>
    public static void Main()
    {
        Open(1);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    // Clears the old scene, builds the one asked for (by build index or name) and runs its first frame.
    public static void Open(object scene)
    {
        // Iterates over a snapshot because Destroy removes each object, and its children, from
        // GameObject.all; enumerating the live list while it shrinks would throw.
        foreach (GameObject old in GameObject.all.ToArray())
        {
            UnityEngine.Object.Destroy(old);
        }
        // Only the boxed int 1 maps to "Menu". Any other int fails the `as string` cast and gives
        // null, so Open(2) reaches the throw with "no scene 2".
        string name = scene is 1 ? "Menu" : scene as string;
        if (name == "Menu")
        {
            BuildMenu();
        }
        else if (name == "GamePlay 2")
        {
            BuildGamePlay();
        }
        else
        {
            throw new ArgumentException("no scene " + scene);
        }
        Console.WriteLine("Scene: " + name);
        // A zero-second frame leaves Time.time where it is but still runs Awake, Start and one
        // Update for the new scripts, so the scene is set up before the next command arrives.
        MonoBehaviour.RunFrame(0);
    }

    // Runs one command; false once the scripts have asked to quit.
    public static bool Run(string line)
    {
        // Empty entries are dropped, so a blank or all-space line returns true at once without
        // touching the quit flag.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // A missing word (IndexOutOfRangeException), a bad number (FormatException) or an unknown
        // object (ArgumentException) is printed as a message. The quit flag below is still read
        // afterwards.
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(Get(words[1]), words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "frames":
                    // The count and the seconds are parsed again on every pass. A scene asked for
                    // during frame k is opened before frame k+1. For example, "frames 3 0.1" adds
                    // 0.1 times Time.timeScale to Time.time three times.
                    for (int i = 0; i < int.Parse(words[1]); i++)
                    {
                        MonoBehaviour.RunFrame(float.Parse(words[2]));
                        OpenAsked();
                    }
                    break;
                case "enter":
                    // The second word names the receiver and the first names the object whose
                    // Collider is passed. If that object has no Collider, GetComponent gives null.
                    Get(words[2]).SendMessage("OnTriggerEnter", Get(words[1]).GetComponent<Collider>());
                    break;
                case "exit":
                    Get(words[2]).SendMessage("OnTriggerExit", Get(words[1]).GetComponent<Collider>());
                    break;
                case "hit":
                    // Only the x part of the relative velocity is set, so "hit Car1 Opponent1 30"
                    // gives a collision whose magnitude is 30.
                    Get(words[2]).SendMessage("OnCollisionEnter", new Collision { gameObject = Get(words[1]), relativeVelocity = new Vector3(float.Parse(words[3]), 0, 0) });
                    break;
                case "show":
                    // The remaining words are joined again, so names that contain spaces, such as
                    // "Crash Sound AudioSource", can be shown.
                    Console.WriteLine(Show(Get(string.Join(" ", words.Skip(1)))));
                    break;
                case "pref":
                    // Ints and strings are kept in separate stores under the same key, so both are
                    // printed. A key never set shows as 0 and "".
                    Console.WriteLine(words[1] + ": " + PlayerPrefs.GetInt(words[1]) + " \"" + PlayerPrefs.GetString(words[1]) + "\"");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            // A click or message may have asked for a scene through Application, and that request
            // is served here, after the command.
            OpenAsked();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        // The flag is cleared so that the next Run call, as in tests that run many commands in one
        // process, starts out unquit.
        bool quit = Application.quitAsked;
        Application.quitAsked = false;
        return !quit;
    }

    // The open scene's object of that name, an active one first.
    public static GameObject Get(string name) =>
        GameObject.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? GameObject.all.FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// Loops because Open runs a frame whose scripts may ask for yet another scene. Clearing
    /// levelAsked before calling Open lets a request made during that frame be seen on the next
    /// pass.
    /// </summary>
    static void OpenAsked()
    {
        while (Application.levelAsked != null)
        {
            object scene = Application.levelAsked;
            Application.levelAsked = null;
            Open(scene);
        }
    }

    // A button press wired to a method of the object's scripts, or of the object itself; the argument
    // takes the parameter's type.
    static void Click(GameObject target, string method, string argument)
    {
        // SetActive belongs to the object itself, not to a script, so it is handled here. A
        // missing argument makes bool.Parse throw, and Run prints the message.
        if (method == "SetActive")
        {
            target.SetActive(bool.Parse(argument));
            return;
        }
        // Takes the first script with a public method of that name and reads the type of its first
        // parameter. The type is null for a method without parameters.
        Type type = (target.GetComponents<MonoBehaviour>().Select(s => s.GetType().GetMethod(method)).FirstOrDefault(m => m != null)
            ?? throw new ArgumentException("no method " + method + " on " + target.name)).GetParameters().FirstOrDefault()?.ParameterType;
        // Only int and GameObject arguments are converted; every other parameter type gets null.
        // For example, "click MenuManager BuyWeapon Buy" passes the object named Buy.
        target.SendMessage(method, type == typeof(int) ? int.Parse(argument) : type == typeof(GameObject) ? Get(argument) : null);
    }

    /// <summary>
    /// Builds one line such as "Coins: active, Text \"500\"". Transform is not a Behaviour, so it
    /// never appears in the list.
    /// </summary>
    static string Show(GameObject target)
    {
        string line = target.name + (target.activeInHierarchy ? ": active" : ": inactive");
        foreach (Behaviour part in target.GetComponents<Behaviour>())
        {
            // Each Behaviour is marked when disabled and gets a detail from the first matching
            // arm, for example " 0.4/1" for a Slider.
            line += ", " + part.GetType().Name + (part.enabled ? "" : " (disabled)") + part switch
            {
                Text text => " \"" + text.text + "\"",
                Slider slider => " " + slider.value + "/" + slider.maxValue,
                Button button => button.interactable ? " interactable" : " not interactable",
                bl_MiniMapItem item => " size " + item.Size,
                AudioSource source => source.isPlaying ? " playing" : "",
                _ => ""
            };
        }
        return line;
    }

    /// <summary>
    /// The parent is set before SetActive, so a child made active still reports inactive in the
    /// hierarchy while its parent is inactive.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made;
    }

    static void BuildMenu()
    {
        MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
        menu.Mainmenu = Make("Mainmenu");
        menu.LevelSelection = Make("LevelSelection", null, false);
        menu.carSelection = Make("carSelection", null, false);
        menu.coins = Make("Coins").AddComponent<Text>();
        GameObject loading = Make("Loading", null, false);
        menu.Loading = loading.AddComponent<Text>();
        loading.AddComponent<loadingGamePlay>().loadSlider = loading.AddComponent<Slider>();
        // Level i sits at index i-1 and starts not interactable. Its child 0 is the inactive
        // "Open" and its child 1 is "Lock".
        menu.Levels = new Button[15];
        for (int i = 1; i <= 15; i++)
        {
            GameObject icon = Make("Level" + i, menu.LevelSelection);
            menu.Levels[i - 1] = icon.AddComponent<Button>();
            menu.Levels[i - 1].interactable = false;
            icon.AddComponent<LevelIconController>().level = i;
            Make("Open", icon, false);
            Make("Lock", icon);
        }
        // Only panel "1" starts active with its Select image enabled. After the loop, panel holds
        // panel "2".
        menu.Cars = new[] { Make("CarModel1"), Make("CarModel2") };
        GameObject panel = null;
        for (int car = 1; car <= 2; car++)
        {
            panel = Make(car.ToString(), menu.carSelection, car == 1);
            GameObject select = Make("Select", panel);
            select.AddComponent<Image>().enabled = car == 1;
            select.AddComponent<Button>();
        }
        // GunPrice and Buy are therefore children of panel "2", and their price text is "300".
        GameObject price = Make("GunPrice", panel);
        price.AddComponent<Image>();
        Make("Price", price).AddComponent<Text>().text = "300";
        Make("Icon", price).AddComponent<Image>();
        GameObject buy = Make("Buy", panel);
        buy.AddComponent<Image>();
        UnlockWeapons unlock = buy.AddComponent<UnlockWeapons>();
        // Child 0 of panel "2" is its "Select", which the loop made first.
        unlock.select = panel.transform.GetChild(0).gameObject;
        unlock.weaponMoney = price;
    }

    static void BuildGamePlay()
    {
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        // Both cameras and both cars start inactive, and activeCar starts as the first car.
        manager.MainCam = new[] { Make("Cam1", null, false), Make("Cam2", null, false) };
        manager.cars = new GameObject[2];
        for (int car = 1; car <= 2; car++)
        {
            manager.cars[car - 1] = Make("Car" + car, null, false);
            // The root carries the "Player" tag. The child body carries "Bike" and the Collider
            // that "enter Body1 Ring1" sends.
            manager.cars[car - 1].tag = "Player";
            GameObject body = Make("Body" + car, manager.cars[car - 1]);
            body.tag = "Bike";
            body.AddComponent<Collider>();
        }
        manager.activeCar = manager.cars[0];
        manager.coins = Make("Coins");
        Text coins = manager.coins.AddComponent<Text>();
        manager.levels = new GameObject[15];
        manager.spawnPoint = new GameObject[15];
        for (int i = 1; i <= 15; i++)
        {
            manager.levels[i - 1] = Make("Level" + i, null, false);
            GameObject next = null;
            // Making the rings in reverse order chains them through nextPoint: Ring1 → Ring2 →
            // Finish → null. Only Ring1 starts active, and every ring writes to the same Coins
            // Text.
            foreach (string ring in new[] { "Finish", "Ring2", "Ring1" })
            {
                GameObject made = Make(ring, manager.levels[i - 1], ring == "Ring1");
                RingScript script = made.AddComponent<RingScript>();
                script.nextPoint = next;
                script.coins = coins;
                script.finish = ring == "Finish";
                made.AddComponent<bl_MiniMapItem>();
                next = made;
            }
            manager.spawnPoint[i - 1] = Make("Spawn" + i);
            // Each spawn gets its own position, for example level 3 at (30, 0, 15), so tests can
            // match the car's position to the spawn of its level.
            manager.spawnPoint[i - 1].transform.position = new Vector3(i * 10, 0, i * 5);
        }
        manager.TimeSlider = Make("TimeSlider").AddComponent<Slider>();
        manager.PausePanel = Make("PausePanel", null, false);
        manager.LevelCompletePanel = Make("LevelCompletePanel", null, false);
        manager.GameOverPanel = Make("GameOverPanel", null, false);
        manager.MiniMap = Make("MiniMap");
        for (int i = 1; i <= 2; i++)
        {
            GameObject opponent = Make("Opponent" + i);
            GetSideHit hit = opponent.AddComponent<GetSideHit>();
            // Each opponent gets a Damage slider and an inactive Flame, named Damage1, Flame1 and
            // so on. It also gets one crash clip and the two controller scripts that can be
            // disabled.
            hit.Damage = Make("Damage" + i, opponent).AddComponent<Slider>();
            hit.flame = Make("Flame" + i, opponent, false);
            hit.EnterSliderValue = 1;
            hit.crashClips = new[] { new AudioClip() };
            hit.coins = coins;
            opponent.AddComponent<RCC_CarControllerV3>();
            opponent.AddComponent<RCC_AICarController>();
        }
        Make("LevelEnd").AddComponent<LevelComplete>();
    }
}
