using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scene frame by frame through the engine stand-in, as the example does. The
/// engine is static, so every test lives in this one class and they run one after another.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives every line written to standard output during a test, so played clips can be found
    /// as "sound: &lt;clip name&gt;".
    /// </summary>
    readonly StringWriter sounds = new StringWriter();

    public GameTests()
    {
        Console.SetOut(sounds);
        // Static fields keep their values from one test to the next, so each one that the game
        // sets is reset before the scene is loaded again.
        StartScreen.screen = null;
        Application.quitting = false;
        Program.Load();
        // A requested scene load only takes effect at the start of a frame, so without this empty
        // frame no Manager or circles would exist yet.
        Engine.Frame();
    }

    /// <summary>
    /// Looked up again on every use, so after a round restarts it returns the new Manager; the
    /// restart test compares two reads to detect the reload.
    /// </summary>
    static Manager Manager => GameObject.Find("Manager").GetComponent<Manager>();

    static Movement Circle(string tag, int number)
    {
        // Numbers are 1-based: circle 1 is index 0 of its team's list.
        var circles = tag == "Player1" ? Manager.circlesPlayer1 : Manager.circlesPlayer2;
        return circles[number - 1].GetComponent<Movement>();
    }

    static string Sprite(Movement circle)
    {
        return circle.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite.name;
    }

    static void Frames(int count, params string[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(keys);
        }
    }

    /// <summary>
    /// Stops after 100 frames even if the condition never holds, so the test cannot hang; the
    /// caller then asserts the outcome itself.
    /// </summary>
    static void FramesUntil(Func<bool> done, params string[] keys)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Engine.Frame(keys);
        }
    }

    [Fact]
    public void RoundStartSpawnsEachTeamNumberedWithTheFirstSteeredAtItsStart()
    {
        foreach (var (tag, start) in new[] { ("Player1", -5f), ("Player2", 5f) })
        {
            for (int number = 1; number <= 6; number++)
            {
                var circle = Circle(tag, number);
                Assert.Equal(number, circle.circleObject);
                Assert.Equal(number == 1, circle.active);
                Assert.Equal(number == 1, circle.gameObject.activeSelf);
                // Only circle 1 of each team is shown and steered at its team's start (x -5 for
                // Player1, 5 for Player2); the hidden circles sit at x 0.
                Assert.Equal(number == 1 ? start : 0, circle.transform.position.x);
            }
        }
    }

    [Fact]
    public void StartPictureWaitsPausedUntilSpace()
    {
        var screen = GameObject.Find("start screen").GetComponent<SpriteRenderer>();
        Assert.Equal("start", screen.sprite.name);
        // While the start picture shows, holding "d" does not move the teacher.
        Frames(2, "d");
        Assert.Equal(-5, Circle("Player1", 1).transform.position.x);

        Engine.Frame("space");
        Assert.False(Manager.paused);
        Assert.False(screen.enabled);
        Assert.Contains("sound: inGame", sounds.ToString());
    }

    [Fact]
    public void SteeredCirclesFollowTheirTeamsKeysAndGrowWithDistance()
    {
        Engine.Frame("space");
        var teacher = Circle("Player1", 1);
        var student = Circle("Player2", 1);
        Frames(2, "d", "left", "up");
        // The 0.2 step equals speedCurve's start value 10 times the fixed deltaTime of 0.02; the
        // student moves diagonally, so its distance from the start is checked rather than its x.
        Assert.Equal(-4.8f, teacher.transform.position.x, 4);
        Assert.Equal(0.2f, Vector3.Distance(student.transform.position, new Vector3(5, 0, 0)), 4);
        Assert.Equal("teacherAction1", Sprite(teacher));

        Frames(600, "a");
        // A distance of 69 is the last key of both curves, so sizeCurve gives 3 and speedCurve
        // gives 5; 5 × 0.02 is the 0.1 step checked below.
        Assert.Equal(69, teacher.distanceTraveled);
        Assert.Equal(3, teacher.size.x);
        var x = teacher.transform.position.x;
        Engine.Frame();
        Assert.Equal(x - 0.1f, teacher.transform.position.x, 4);
        // With no key held, the shown sprite goes back to the idle one.
        Assert.Equal("teacherIdle1", Sprite(teacher));
    }

    [Fact]
    public void SplitKeySplitsTheHiddenCircleOffHalvingBonusAndDistance()
    {
        Engine.Frame("space");
        Frames(3, "d");
        Frames(2);
        var first = Circle("Player1", 1);
        // Setting bonusSize directly to 2 makes the halving on a split show up as exactly 1 for
        // each circle.
        first.bonusSize = 2;
        var distance = first.distanceTraveled;

        // "k" is the SplitK button: hidden circle 2 appears at circle 1's position and takes over
        // steering.
        Engine.Frame("k");
        var second = Circle("Player1", 2);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(first.transform.position, second.transform.position);
        Assert.Equal(1, first.bonusSize);
        Assert.Equal(1, second.bonusSize);
        Assert.Equal(distance / 2, first.distanceTraveled);
        Assert.Equal(distance / 2, second.distanceTraveled);
        Assert.False(first.active);
        Assert.True(second.active);
        Assert.Contains("sound: teacherSplit", sounds.ToString());

        // A circle swallowed far from the splitter comes back with half the splitter's distance.
        var student = Circle("Player2", 1);
        var swallowed = Circle("Player2", 2);
        Engine.Frame("2");
        Engine.Frame("1");
        Frames(30, "up");
        FramesUntil(() => !swallowed.gameObject.activeSelf, "d");
        Engine.Frame("2");
        Engine.Frame();
        Assert.Equal(student.distanceTraveled, swallowed.distanceTraveled);
    }

    [Fact]
    public void AtSevenVisibleAKeySwitchesToAVisibleTeammateAndIgnoresAHiddenOne()
    {
        Engine.Frame("space");
        // These five split keys show teacher circles 2 to 6, which gives six teachers and one
        // student, seven visible in all.
        foreach (var key in new[] { "k", "u", "y", "i", "j" })
        {
            Engine.Frame(key);
        }
        Assert.Equal(7, GameObject.FindGameObjectsWithTag("Player1").Length + GameObject.FindGameObjectsWithTag("Player2").Length);

        Engine.Frame("2");
        // At seven visible circles the student's "2" neither shows circle 2 nor plays any student
        // sound.
        Assert.False(Circle("Player2", 2).gameObject.activeSelf);
        Assert.True(Circle("Player2", 1).active);
        Assert.DoesNotContain("sound: student", sounds.ToString());

        // "h" here moves steering from teacher 6, the last one split off, back to visible teacher
        // 1.
        Engine.Frame("h");
        Assert.True(Circle("Player1", 1).active);
        Assert.False(Circle("Player1", 6).active);
        Assert.Contains("sound: teacherSwitch", sounds.ToString());
    }

    [Fact]
    public void TheStrictlyBiggerCircleSwallowsTheSmaller()
    {
        Engine.Frame("space");
        var teacher = Circle("Player1", 1);
        var student = Circle("Player2", 1);
        // Only the teacher moves, so it grows with its distance traveled while the student stays
        // at its starting size.
        FramesUntil(() => !student.gameObject.activeSelf, "d");
        Assert.False(student.gameObject.activeSelf);
        Assert.True(teacher.gameObject.activeSelf);
        Assert.Equal(1, teacher.bonusSize);
        Assert.True(Manager.player2NoActive);
        Assert.Contains("sound: studentGrow", sounds.ToString());
    }

    [Fact]
    public void EqualSizesSwallowNothing()
    {
        Engine.Frame("space");
        var teacher = Circle("Player1", 1);
        var student = Circle("Player2", 1);
        // Both circles cover the same distance each frame on the same curves, so their sizes stay
        // equal until they are one size apart.
        FramesUntil(() => Vector3.Distance(teacher.transform.position, student.transform.position) <= teacher.size.x, "d", "left");
        Assert.Equal(teacher.size.x, student.size.x);
        Assert.True(teacher.gameObject.activeSelf);
        Assert.True(student.gameObject.activeSelf);
        Assert.Equal(0, teacher.bonusSize + student.bonusSize);
    }

    [Fact]
    public void AfterLosingItsSteeredCircleATeamPicksAVisibleOneByKey()
    {
        Engine.Frame("space");
        Engine.Frame("2");
        Frames(10, "up");
        Engine.Frame("1");
        var first = Circle("Player2", 1);
        FramesUntil(() => !first.gameObject.activeSelf, "d");
        // Losing circle 1 does not hand steering to circle 2; the team waits for a key.
        Assert.False(Circle("Player2", 2).active);

        // Circle 3 is hidden, so its key is ignored.
        Engine.Frame("3");
        Assert.False(Circle("Player2", 3).active);
        Engine.Frame("2");
        Assert.True(Circle("Player2", 2).active);
    }

    [Theory]
    [InlineData("d", "teachersWin")]
    [InlineData("left", "studentsWin")]
    public void WipingOutATeamRestartsTheRoundShowingTheWinners(string key, string winners)
    {
        Engine.Frame("space");
        var manager = Manager;
        // A new Manager means the scene was reloaded: "d" sends the teacher into the lone student,
        // and "left" sends the student into the teacher.
        FramesUntil(() => Manager != manager, key);
        Assert.NotSame(manager, Manager);
        Assert.True(Manager.paused);
        Assert.Equal(-5, Circle("Player1", 1).transform.position.x);
        var screen = GameObject.Find("start screen").GetComponent<SpriteRenderer>();
        Assert.Equal(winners, screen.sprite.name);
        Assert.True(screen.enabled);
    }

    [Fact]
    public void ReleasingEscQuits()
    {
        Engine.Frame("esc");
        // Quitting happens on release: the frame that holds esc leaves quitting false, and the
        // next frame, without esc, sets it.
        Assert.False(Application.quitting);
        Engine.Frame();
        Assert.True(Application.quitting);
    }
}
