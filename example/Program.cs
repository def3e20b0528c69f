/*
 * Builds a whole game scene in code and drives it from typed text commands. Build clears the
 * shared Scene and creates every named object the game's scripts look up. This includes an
 * inactive Prefabs holder whose Soul and memory children are handed to NewSoul, and a row of
 * box-shaped stations that the mouse can point at. Command turns one line into a menu button call,
 * a one-frame hover or click aimed through the camera at a station, or a run of frames. View reads
 * the state back, mostly by object name. Build must run before Command or View, since both look up
 * the objects it made.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part that Unity's scene and editor do: builds the objects the scripts expect,
/// runs the frames and hands over the player's typed clicks.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// A fixed 60 frames a second. The wait command turns seconds into a whole number of frames of
    /// this length.
    /// </summary>
    public const float FrameLength = 1f / 60;
    /// <summary>
    /// The order gives each sign its index, 0 to 3. Build names the signs "Sign " plus these words
    /// and View looks them up by the same names, so spelling and order must stay in step.
    /// </summary>
    static readonly string[] verdicts = { "heaven", "hell", "earth", "forget" };
    /// <summary>
    /// The x of the last station placed. Build resets it, so every rebuild puts the first station
    /// at x = 1 again.
    /// </summary>
    static float stationX;

    /// <summary>
    /// Empties the scene and builds it anew, with the inspector fields filled.
    /// </summary>
    public static void Build()
    {
        // Dropping the previous scene and any pending key press lets Build run again, as the tests
        // do before each case.
        Scene.Clear();
        stationX = 0;

        // The camera stays at the origin, so the stations placed at z = 5 lie straight ahead of it
        // along +z.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraMousePosButton>();

        // The camera rig starts at the spawn side.
        new GameObject("Scene").AddComponent<Animator>().SetBool("180", true);

        // Prefabs stay under an inactive holder, out of the scene's searches; their art is blank.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The Soul's own activeSelf stays true, so a copy made by Instantiate at the scene root is
        // live even though the holder hides this original.
        GameObject soul = Child("Soul", prefabs);
        soul.AddComponent<Animator>();
        // The holder sits at the origin, so this is also the world position that a copy at the
        // root keeps.
        soul.transform.position = new Vector3(0, 2, 8);
        // There are three sprite children, and the tests expect exactly one of them to be active
        // on a spawned soul.
        for (int i = 1; i <= 3; i++)
        {
            Child("Sprite" + i, soul).AddComponent<SoulSpriteRotate>();
        }

        GameObject managers = new GameObject("Managers");
        NewSoul newSoul = managers.AddComponent<NewSoul>();
        WorldData worldData = managers.AddComponent<WorldData>();
        // These are the same four names as the Memories arrays below. The tests require a soul's
        // primary and secondary tag to come from this list.
        newSoul.tags = new[] { "MemoriesGood", "MemoriesBad", "MemoriesEvil", "MemoriesFiller" };
        newSoul.spawnCountPrimary = 3;
        newSoul.spawnCountSecondary = 2;
        // With this minimum of 2 and maximum of 5, the tests expect 3 + 2 + 2 to 3 + 2 + 4
        // memories, that is 7 to 9.
        newSoul.spawnCountTertiaryMin = 2;
        newSoul.spawnCountTertiaryMax = 5;
        newSoul.soulPrefab = soul;
        newSoul.MemoriesGood = Memories("MemoriesGood", prefabs);
        newSoul.MemoriesBad = Memories("MemoriesBad", prefabs);
        newSoul.MemoriesEvil = Memories("MemoriesEvil", prefabs);
        newSoul.MemoriesFiller = Memories("MemoriesFiller", prefabs);

        // An empty parent; the tests expect the spawned soul to end up as its child.
        new GameObject("Souls");
        new GameObject("Tooltip").AddComponent<TMP_Text>();
        GameObject pointsText = new GameObject("Points");
        // View prints this text as it stands, so the player sees "points: 0" before any judgement.
        pointsText.AddComponent<TMP_Text>().text = "points: 0";

        GameObject memoryCanvas = new GameObject("Memory Canvas");
        // While the canvas is inactive, GameObject.Find skips it, so View lists memories only
        // while the canvas is shown.
        memoryCanvas.SetActive(false);
        newSoul.memoryCanvas = memoryCanvas;
        newSoul.soulChamberObject = new GameObject("Soul Chamber");
        newSoul.soulChamberObject.AddComponent<Animator>();
        GameObject door = new GameObject("Elevator Door");
        // The door starts opened. The tests expect judging to clear Opened and set it again five
        // seconds later.
        door.AddComponent<Animator>().SetBool("Opened", true);

        worldData.winLight = new GameObject("Win Light");
        worldData.winLight.AddComponent<Light>();
        worldData.failLight = new GameObject("Fail Light");
        worldData.failLight.AddComponent<Light>();
        worldData.winScreen = new GameObject("Win Screen");
        worldData.winScreen.SetActive(false);
        worldData.failScreen = new GameObject("Fail Screen");
        worldData.failScreen.SetActive(false);

        MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
        menu.guidePannel = new GameObject("Guide");
        menu.guidePannel.SetActive(false);

        // One sign per verdict, and only heaven, index 0, starts shown.
        GameObject[] signs = verdicts.Select(verdict => new GameObject("Sign " + verdict)).ToArray();
        signs[1].SetActive(false);
        signs[2].SetActive(false);
        signs[3].SetActive(false);

        // The stations, in a row in front of the camera.
        Station("rotate180").AddComponent<CameraRotate>().rotateKey = 0;
        Station("rotate270").AddComponent<CameraRotate>().rotateKey = 1;
        Station("rotate360").AddComponent<CameraRotate>().rotateKey = 2;
        Station("spawn").AddComponent<spawnSoul>();
        Station("accept").AddComponent<AcceptSoul>();
        Station("table").AddComponent<bringSoulToTable>().soulMemoryUI = memoryCanvas;
        Station("elevator").AddComponent<bringSoulToElevator>().memoryCanvas = memoryCanvas;
        // Both arrows share one script and are told apart only by isLeftButton. Both get the four
        // signs in verdict order.
        foreach (string name in new[] { "left", "right" })
        {
            JudgeSoulCycle cycle = Station(name).AddComponent<JudgeSoulCycle>();
            cycle.isLeftButton = name == "left";
            cycle.sign1 = signs[0];
            cycle.sign2 = signs[1];
            cycle.sign3 = signs[2];
            cycle.sign4 = signs[3];
        }
        Judgement judgement = Station("judge").AddComponent<Judgement>();
        judgement.elevator = door;
        judgement.memoryCanvas = memoryCanvas;
        judgement.pointsText = pointsText;
    }

    /// <summary>
    /// Setting the parent keeps the child's world position. The parents used here sit at the
    /// origin, so the child also starts there.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject[] Memories(string tag, GameObject parent)
    {
        return new[] { Child(tag + "1", parent), Child(tag + "2", parent) };
    }

    /// <summary>
    /// Each call places the next station one unit further along x. In call order that gives
    /// rotate180 at 1, spawn at 4, left at 8 and judge at 10. A 0.8-wide box leaves 0.2 gaps, so a
    /// ray through one station's centre meets only that box.
    /// </summary>
    static GameObject Station(string name)
    {
        GameObject station = new GameObject(name);
        station.transform.position = new Vector3(++stationX, 0, 5);
        station.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        return station;
    }

    /// <summary>
    /// Carries out one typed command; returns the line that says why it could not, or null.
    /// </summary>
    public static string Command(string line)
    {
        // Runs of spaces are dropped. A line of three or more words leaves argument null and ends
        // in "unknown command", and so does an empty line, whose word is "".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string word = words.Length > 0 ? words[0] : "";
        string argument = words.Length == 2 ? words[1] : null;
        MainMenu menu = Object.FindAnyObjectByType<MainMenu>();

        if (word == "start" && argument == null)
        {
            // The Start button's click hands the tooltip over too.
            menu.BtnStart();
            Object.FindAnyObjectByType<cameraMousePosButton>().GetToolTipReference();
        }
        else if (word == "guide" && argument == null)
        {
            menu.BtnShowGuide();
        }
        else if (word == "hide" && argument == null)
        {
            menu.BtnHideGuide();
        }
        else if (word == "quit" && argument == null)
        {
            menu.BtnQuit();
        }
        else if ((word == "hover" || word == "click") && argument != null)
        {
            // Find matches an active object by its exact name, and any such object with a
            // BoxCollider counts as a station.
            GameObject station = GameObject.Find(argument);
            if (station == null || station.GetComponent<BoxCollider>() == null)
            {
                return "unknown station: " + argument;
            }
            // The mouse rests on the station for one frame; a click also presses the left button.
            Input.mousePosition = Camera.main.WorldToScreenPoint(station.transform.position);
            if (word == "click")
            {
                Input.Press(KeyCode.Mouse0);
            }
            // RunFrame clears the press at the frame's end, so a click lasts exactly this one
            // frame.
            Scene.RunFrame(FrameLength);
            // Back at the origin, the mouse ray passes between no boxes, since the nearest box
            // spans x from 0.6 to 1.4. So no station stays hovered between commands.
            Input.mousePosition = new Vector3(0, 0, 0);
        }
        else if (word == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // For example, 0.1 s gives 6 frames and 4.9 s gives 294. A zero, negative or tiny time
            // runs no frame.
            for (int frame = 0; frame < Math.Round(seconds / FrameLength); frame++)
            {
                Scene.RunFrame(FrameLength);
            }
        }
        else
        {
            return "unknown command: " + line;
        }
        return null;
    }

    /// <summary>
    /// What the player would see, in a line or two.
    /// </summary>
    public static string View()
    {
        WorldData worldData = Object.FindAnyObjectByType<WorldData>();
        Animator rig = GameObject.Find("Scene").GetComponent<Animator>();
        // The first of the rig's three sides that is set, or "none".
        string side = new[] { "180", "270", "360" }.FirstOrDefault(rig.GetBool) ?? "none";
        string sign = verdicts.FirstOrDefault(verdict => GameObject.Find("Sign " + verdict) != null) ?? "none";
        // The view reads "main menu" until the rig's Started flag is set; the tests expect the
        // start command to set it.
        string view = (rig.GetBool("Started") ? "side " + side : "main menu")
            + " | " + GameObject.Find("Points").GetComponent<TMP_Text>().text
            + " | sign: " + sign
            + " | tooltip: " + GameObject.Find("Tooltip").GetComponent<TMP_Text>().text
            + "\nsoul: ";

        if (worldData.currentSoul != null)
        {
            // The first active child of the soul, in child order.
            Transform sprite = worldData.currentSoul.transform.Cast<Transform>().FirstOrDefault(child => child.gameObject.activeSelf);
            // The checks run in order. For example, isSoulAt360 false, isSoulAt270 true and
            // isSoulAtTable false give "at the examine side".
            view += (sprite == null ? "no sprite" : sprite.gameObject.name) + " shown, "
                + (worldData.isSoulAt360 ? "at the elevator"
                    : !worldData.isSoulAt270 ? "in the chamber"
                    : Object.FindAnyObjectByType<bringSoulToTable>().isSoulAtTable ? "on the table" : "at the examine side");
        }
        else
        {
            view += "none";
        }

        GameObject memoryCanvas = GameObject.Find("Memory Canvas");
        if (memoryCanvas != null)
        {
            view += " | memories: " + string.Join(", ", memoryCanvas.transform.Cast<Transform>().Select(memory => memory.gameObject.name));
        }
        if (GameObject.Find("Guide") != null)
        {
            view += " | guide shown";
        }
        // Inactive screens are read through WorldData's fields, since Find would not return them.
        if (worldData.winScreen.activeSelf)
        {
            view += " | WIN screen";
        }
        if (worldData.failScreen.activeSelf)
        {
            view += " | FAIL screen";
        }
        return view;
    }
}

public static class Program
{
    /// <summary>
    /// Reads one command a line and prints what the player sees after each, until quit or the end
    /// of input.
    /// </summary>
    public static void Play(TextReader input, TextWriter output)
    {
        bool quit = false;
        // The handler is kept in a variable so that the same delegate can be removed at the end.
        // Otherwise every earlier Play would stay subscribed to quitting.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        MainScene.Build();
        // One frame runs every Start before the first view is printed.
        Scene.RunFrame(MainScene.FrameLength);
        output.WriteLine(MainScene.View());

        string line;
        // The flag is checked before reading, so nothing after "quit" is read. The tests rely on
        // this when they send "click spawn" after it.
        while (!quit && (line = input.ReadLine()) != null)
        {
            string error = MainScene.Command(line);
            // A failed command prints its reason instead of the view.
            output.WriteLine(error ?? MainScene.View());
        }
        Application.quitting -= onQuit;
    }

    public static void Main()
    {
        Play(Console.In, Console.Out);
    }
}
