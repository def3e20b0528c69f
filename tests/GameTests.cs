/*
 * Plays the game through the same typed commands as the player and checks the resulting state.
 * Play rebuilds the scene and runs one frame so every Start has run, then Do sends commands and
 * fails the test on any rejected one. State is read back through lookups by type or name, made
 * anew on each access because every Build replaces the objects. The Scene, Input and MainScene's
 * station counter are static and shared, so the assembly attribute turns off parallel runs. Timed
 * checks count 1/60 s frames and straddle each threshold, such as 4.9 s and then 0.2 s around five
 * seconds.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scripts share one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's scene and its typed commands, as the player does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Build clears the shared scene, and the frame after it runs every Start before the first
    /// command.
    /// </summary>
    static void Play(params string[] commands)
    {
        MainScene.Build();
        Scene.RunFrame(MainScene.FrameLength);
        Do(commands);
    }

    /// <summary>
    /// A mistyped command returns a reason instead of null, so it fails the test here rather than
    /// doing nothing.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(MainScene.Command(command));
        }
    }

    static WorldData World => Object.FindAnyObjectByType<WorldData>();

    /// <summary>
    /// The canvas is taken from Judgement's field, because GameObject.Find skips it while it is
    /// inactive.
    /// </summary>
    static GameObject MemoryCanvas => Object.FindAnyObjectByType<Judgement>().memoryCanvas;

    static string Tooltip => GameObject.Find("Tooltip").GetComponent<TMP_Text>().text;

    static Animator AnimatorOf(string name) => GameObject.Find(name).GetComponent<Animator>();

    /// <summary>
    /// Lists direct children, inactive ones included.
    /// </summary>
    static Transform[] Children(GameObject parent) => parent.transform.Cast<Transform>().ToArray();

    /// <summary>
    /// All shown sign names are joined, so two shown signs give "heavenhell" and fail any
    /// comparison with a single name.
    /// </summary>
    static string ShownSign() => string.Concat(new[] { "heaven", "hell", "earth", "forget" }.Where(sign => GameObject.Find("Sign " + sign) != null));

    [Fact]
    public void MainMenuStartsShowsAndHidesTheGuideAndQuits()
    {
        // Before start the tooltip stays empty, yet a spawn click already makes a soul.
        Play("hover spawn");
        Assert.Equal("", Tooltip);
        Do("click spawn");
        Assert.True(World.currentSoul != null);

        Do("start", "hover spawn");
        Assert.True(AnimatorOf("Scene").GetBool("Started"));
        Assert.Equal("> Spawns a soul in the chamber. <", Tooltip);

        GameObject guide = Object.FindAnyObjectByType<MainMenu>().guidePannel;
        Do("guide");
        Assert.True(guide.activeSelf);
        Do("hide");
        Assert.False(guide.activeSelf);

        // Play builds its own scene. "quit" stops the reading, so the later "click spawn" never
        // runs and no soul appears.
        StringWriter output = new StringWriter();
        Program.Play(new StringReader("start\nquit\nclick spawn\n"), output);
        Assert.True(World.currentSoul == null);
    }

    [Fact]
    public void CameraButtonsLeaveOnlyTheirSideSet()
    {
        // The rig starts with 180 set, so this checks that clicking 270 also clears 180.
        Play("start", "click rotate270");
        Animator rig = AnimatorOf("Scene");
        Assert.Equal(new[] { false, true, false }, new[] { rig.GetBool("180"), rig.GetBool("270"), rig.GetBool("360") });

        Do("click rotate180");
        Assert.Equal(new[] { true, false, false }, new[] { rig.GetBool("180"), rig.GetBool("270"), rig.GetBool("360") });
    }

    [Theory]
    [InlineData("rotate360", "> Rotate camera to the nearest side. <")]
    [InlineData("spawn", "> Spawns a soul in the chamber. <")]
    [InlineData("accept", "> Brings the soul to examine side. <")]
    [InlineData("table", "> Puts soul on/off the examine table. <")]
    [InlineData("elevator", "> Brings soul to the elevator side. <")]
    [InlineData("left", "> Cycles where the soul should go. <")]
    [InlineData("judge", "> Commit your chosen judgement. <")]
    public void HoveringAStationShowsItsTooltipAndNothingClearsIt(string station, string tooltip)
    {
        Play("start", "hover " + station);
        Assert.Equal(tooltip, Tooltip);

        // The hover lasts one frame. After the wait, the mouse rests over no station and the
        // tooltip must be empty again.
        Do("wait 0.1");
        Assert.Equal("", Tooltip);
    }

    [Fact]
    public void SpawnMakesOneSoulWithTwoTagsMemoriesAndOneSprite()
    {
        Play("start", "click spawn");
        GameObject soul = World.currentSoul;
        Assert.Equal("currentSoul", soul.name);
        Assert.Equal(GameObject.Find("Souls").transform, soul.transform.parent);
        Assert.NotEqual(World.currentSoulPrimaryTag, World.currentSoulSecondaryTag);
        Assert.Contains(World.currentSoulPrimaryTag, Object.FindAnyObjectByType<NewSoul>().tags);
        Assert.Contains(World.currentSoulSecondaryTag, Object.FindAnyObjectByType<NewSoul>().tags);
        // 3 primary, 2 secondary and 2 to 4 tertiary memories, from the spawn counts set in Build.
        Assert.InRange(Children(MemoryCanvas).Length, 3 + 2 + 2, 3 + 2 + 4);
        Assert.Single(Children(soul), sprite => sprite.gameObject.activeSelf);
        Assert.True(soul.GetComponent<Animator>().GetBool("SoulSpawn"));
        Assert.True(AnimatorOf("Soul Chamber").GetBool("SoulSpawn"));

        // A second spawn while a soul exists must add no soul and keep the first one current.
        Do("click spawn", "wait 0.1");
        Assert.Single(Children(GameObject.Find("Souls")));
        Assert.Same(soul, World.currentSoul);
    }

    [Fact]
    public void AcceptBringsTheSoulTo270OnlyWhenThereIsOne()
    {
        // Accept with no soul must leave the soul away from 270.
        Play("start", "click accept");
        Assert.False(World.isSoulAt270);

        Do("click spawn", "click accept");
        Assert.True(World.isSoulAt270);
        Assert.True(World.currentSoul.GetComponent<Animator>().GetBool("Soul180To270"));
    }

    [Fact]
    public void TableTogglesTheSoulAndItsMemoriesOnlyAfterAccept()
    {
        // A table click before accept must neither show the memories nor move the soul.
        Play("start", "click spawn", "click table");
        Animator soul = World.currentSoul.GetComponent<Animator>();
        Assert.False(MemoryCanvas.activeSelf);
        Assert.False(soul.GetBool("Soul270ToTable"));

        Do("click accept", "click table");
        Assert.True(MemoryCanvas.activeSelf);
        Assert.True(soul.GetBool("Soul270ToTable"));

        Do("click table");
        Assert.False(MemoryCanvas.activeSelf);
        Assert.True(soul.GetBool("SoulTableTo270"));
    }

    [Fact]
    public void ElevatorTakesTheSoulTo360AndHidesItsMemories()
    {
        // The elevator refuses a soul that was not accepted first.
        Play("start", "click spawn", "click elevator");
        Assert.False(World.isSoulAt360);

        Do("click accept", "click table", "click elevator");
        Assert.True(World.isSoulAt360);
        Assert.False(MemoryCanvas.activeSelf);
        Assert.True(World.currentSoul.GetComponent<Animator>().GetBool("Soul270To360"));
    }

    [Theory]
    [InlineData("left", "forget", 3)]
    [InlineData("left right", "heaven", 0)]
    [InlineData("right left", "heaven", 0)]
    [InlineData("right right left", "hell", 1)]
    public void ArrowsStepTheShownSignAndWrap(string clicks, string sign, int key)
    {
        // The sign starts at heaven (0). Left from 0 wraps to forget (3), and right, right, left
        // goes 0 → 1 → 2 → 1, which is hell.
        Play("start");
        Do(clicks.Split(' ').Select(arrow => "click " + arrow).ToArray());
        Assert.Equal(sign, ShownSign());
        Assert.Equal(key, Object.FindAnyObjectByType<Judgement>().key);
    }

    [Theory]
    [InlineData(0, "MemoriesGood", 1, "They were a good soul. They deserved heaven.")]
    [InlineData(0, "MemoriesBad", 0, "Maybe they should have another go at life.")]
    [InlineData(0, "MemoriesEvil", -1, "They were evil. Why should they join us?")]
    [InlineData(0, "MemoriesFiller", 0, "An empty life should be filled before they join us. It's fine..")]
    [InlineData(1, "MemoriesEvil", 1, "Right where they belong...")]
    [InlineData(1, "MemoriesGood", -1, "Why did you send them there?? Were they that bad?")]
    [InlineData(1, "MemoriesBad", -1, "That's uncalled for.")]
    [InlineData(1, "MemoriesFiller", -1, "If they had a good life, why need another one?")]
    [InlineData(2, "MemoriesBad", 1, "Yeah they needed another chance.")]
    [InlineData(2, "MemoriesFiller", 1, "They didn't do much in their life; perhaps a second chance is good.")]
    [InlineData(2, "MemoriesEvil", -1, "You do realise what you did, right?")]
    [InlineData(2, "MemoriesGood", 0, "If they had a good life, why need another one?")]
    [InlineData(3, "MemoriesEvil", 1, "They could have been a threat to us.")]
    [InlineData(3, "MemoriesGood", -1, "They were good... That poor soul-wait what soul?")]
    [InlineData(3, "MemoriesBad", -1, "Bless them. That was just adding salt to their wound... Whose wound?")]
    [InlineData(3, "MemoriesFiller", 0, "They wouldn't have noticed. Who am I on about?")]
    public void JudgeScoresTheVerdictAgainstThePrimaryTag(int key, string primaryTag, int change, string message)
    {
        Play("start", "click spawn", "click accept", "click elevator");
        // Overriding the primary tag after spawning makes the score depend only on the chosen key.
        // Each right click moves the verdict one step from heaven toward key.
        World.currentSoulPrimaryTag = primaryTag;
        // The second press, within the 5 seconds, scores nothing more.
        Do(Enumerable.Repeat("click right", key).Append("click judge").Append("click judge").ToArray());

        Assert.Equal(change, World.points);
        Assert.Equal("points: " + change + " | " + message, GameObject.Find("Points").GetComponent<TMP_Text>().text);
        // The trigger names are indexed by the verdict key, in the same order as the signs.
        string trigger = new[] { "SoulToHeaven", "SoulToHell", "SoulToEarth", "SoulDeleted" }[key];
        Assert.True(World.currentSoul.GetComponent<Animator>().GetBool(trigger));
    }

    [Fact]
    public void JudgeClosesTheDoorAndClearsTheSoulAfterFiveSeconds()
    {
        Play("start", "click spawn", "click accept", "click table", "click elevator", "click judge");
        Animator door = AnimatorOf("Elevator Door");
        Assert.False(door.GetBool("Opened"));

        // 4.9 s is 294 frames, still short of five seconds. The next 0.2 s, 12 more frames, passes
        // it.
        Do("wait 4.9");
        Assert.True(World.currentSoul != null);

        Do("wait 0.2");
        Assert.True(World.currentSoul == null);
        Assert.Empty(Children(MemoryCanvas));
        Assert.False(World.isSoulAt270);
        Assert.False(World.isSoulAt360);
        Assert.True(door.GetBool("Opened"));

        // After the clean-up, a fresh soul must go through spawn, accept and table again.
        Do("click spawn", "click accept", "click table");
        Assert.True(World.currentSoul != null);
        Assert.True(MemoryCanvas.activeSelf);
    }

    [Fact]
    public void JudgeWithNoSoulAtTheElevatorScoresNothing()
    {
        Play("start", "click judge");
        Assert.Equal(0, World.points);

        // The soul waits at 270, not at the elevator, so judging must change neither the points
        // nor the soul's animator.
        Do("click spawn", "click accept", "click judge");
        Assert.Equal(0, World.points);
        Assert.Equal("points: 0", GameObject.Find("Points").GetComponent<TMP_Text>().text);
        Assert.False(World.currentSoul.GetComponent<Animator>().GetBool("SoulToHeaven"));
    }

    [Theory]
    [InlineData(5, true, false)]
    [InlineData(-5, false, true)]
    [InlineData(4, false, false)]
    public void ExactlyFivePointsBrightenTheLightAndShowTheScreenAfterThreeSeconds(int points, bool win, bool fail)
    {
        Play("start");
        // The points are set directly and no judgement is made. Counting Play's first frame, the
        // screens must still be hidden at about 2.92 s of game time and shown by about 3.12 s.
        World.points = points;
        Do("wait 0.5");
        float winLight = World.winLight.GetComponent<Light>().intensity;
        float failLight = World.failLight.GetComponent<Light>().intensity;

        Do("wait 0.5");
        Assert.Equal(win, World.winLight.GetComponent<Light>().intensity > winLight);
        Assert.Equal(fail, World.failLight.GetComponent<Light>().intensity > failLight);

        Do("wait 1.9");
        Assert.False(World.winScreen.activeSelf);
        Assert.False(World.failScreen.activeSelf);

        Do("wait 0.2");
        Assert.Equal(win, World.winScreen.activeSelf);
        Assert.Equal(fail, World.failScreen.activeSelf);
    }

    [Fact]
    public void ShownSpriteFacesTheCamera()
    {
        // The wait gives the sprite frames in which to turn. The check uses 4 decimal places
        // because the directions are normalized floats.
        Play("start", "click spawn", "wait 0.1");
        Transform sprite = Children(World.currentSoul).Single(child => child.gameObject.activeSelf);
        Vector3 expected = (Camera.main.transform.position - sprite.position).normalized;
        Assert.Equal(expected.x, sprite.forward.x, 4);
        Assert.Equal(expected.y, sprite.forward.y, 4);
        Assert.Equal(expected.z, sprite.forward.z, 4);
    }
}
