/*
 * Exercises the drift levels behind the menu buttons Level3 and Level4 by typing commands into a
 * Session, then checking the printed screen, object state or saved preferences. Each test opens
 * its own game with Play.From and sends its commands in order through Do. Checks are timed in
 * frames of 0.02 s, so each wait decides what the next "show" or "state" sees.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DriftTests
{
    /// <summary>
    /// Runs 0.04 s of frames after the click so the scene load, which waits for the end of a frame,
    /// has happened before the first command.
    /// </summary>
    static Session Level(int number) { return Play.From("Level" + number, "0.04"); }

    /// <summary>
    /// An absent timerText comes back as an empty string, and float.Parse then throws instead of
    /// returning a value; the invariant culture keeps the decimal point stable on any machine.
    /// </summary>
    static float Timer(string screen) { return float.Parse(Play.Text(screen, "timerText"), CultureInfo.InvariantCulture); }

    [Fact]
    public void TimerCountsUpAndPCompletesTheLevel()
    {
        // Each button is paired with the preference key its level saves on completion; the Level4
        // button saves under Level5.
        foreach ((int level, string key) in new[] { (3, "Level3"), (4, "Level5") })
        {
            Session game = Level(level);
            float before = Timer(game.Do("show"));
            // One second of waiting must add exactly 1, to three decimals; for example, a reading
            // of 2.5 must become 3.5.
            Assert.Equal(before + 1, Timer(game.Do("wait 1", "show")), 3);
            // Escape toggles pause: the first tap shows pauseLabel and the second removes it.
            Assert.Contains("pauseLabel", game.Do("tap Escape", "show"));
            Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show"));
            // P finishes the level at once, freezing time and labelling it COMPLETED.
            string screen = game.Do("tap P", "show");
            Assert.Contains("time scale 0", screen);
            Assert.Contains("fClabelText: \"COMPLETED\"", screen);
            // In FAcA_2, DriftCounter still pauses on Escape until the Finish.
            if (level == 3) { Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show")); }
            // Exact equality: completion must have saved this one key and nothing else.
            Assert.Equal(key + " = 1\n", game.Do("prefs"));
            // The Exit button sits on a different object in each level; the main scene is loaded
            // one frame after the click.
            Assert.Equal("scene MainScene\n", game.Do("click " + (level == 3 ? "Drift" : "FacA2Level") + ".Exit", "wait 0.02"));
            // Leaving restores a time scale of 1 even though the finish had frozen it.
            Assert.Contains("time scale 1", game.Do("show"));
        }
    }

    [Fact]
    public void DriftCarDrivesSteersAndSlips()
    {
        Session game = Level(3);
        // Full throttle and full left for one frame: BL gets 2000 of torque, the front wheels
        // none, and they turn by different angles, -4.2 for the left and -3 for the right.
        string state = game.Do("axis Vertical 1", "axis Horizontal -1", "wait 0.02", "state Player");
        Assert.Contains("wheel BL: motor 2000", state);
        Assert.Contains("wheel FL: motor 0, brake 0, steer -4.2,", state);
        Assert.Contains("wheel FR: motor 0, brake 0, steer -3,", state);
        // At a stand there is no slide.
        Assert.Contains("slip 0.4/0.4", state);
        // At speed 55 BR gets no torque and the front-right angle drops from 3 to 1.56, so both
        // torque and steering depend on speed.
        state = game.Do("axis Horizontal 1", "speed Player 55", "wait 0.02", "state Player");
        Assert.Contains("wheel BR: motor 0", state);
        Assert.Contains("wheel FR: motor 0, brake 0, steer 1.56,", state);
        Assert.Contains("slip 0.4/0.4", game.Do("speed Player 10", "wait 0.02", "state Player"));
        // At 30, turned 60 degrees, the printed slip pair rises from 0.4/0.4 to 1.5/1.5.
        Assert.Contains("slip 1.5/1.5", game.Do("speed Player 30", "turn Player 60", "wait 0.02", "state Player"));

        // Reverse input while still moving forward at 20 brakes instead of reversing: 15000 on FL,
        // the body's second material becomes brake and the BL trail shows brake.
        state = game.Do("turn Player 0", "axis Vertical -1", "speed Player 20", "wait 0.02", "state Player");
        Assert.Contains("wheel FL: motor 0, brake 15000", state);
        Assert.Contains("renderer body: shine, brake, glass, trim", state);
        Assert.Contains("trail trailBL: brake", state);
        // After 0.22 s at a stand, the same input drives backward with -2500 and the lights
        // material returns.
        state = game.Do("speed Player 0", "wait 0.22", "state Player");
        Assert.Contains("wheel BL: motor -2500, brake 0", state);
        Assert.Contains("renderer body: shine, lights, glass, trim", state);
        // Space adds 1000 of brake on BR and lowers its stiffness to 0.7 while the reverse torque
        // stays.
        Assert.Contains("wheel BR: motor -2500, brake 1000, steer 0, stiffness 0.7", game.Do("press Space", "wait 0.02", "state Player"));
    }

    [Fact]
    public void FourWheelDriveAndTheSpinningRearWheelRule()
    {
        Session game = Level(3);
        GameObject player = GameObject.FindWithTag("Player");
        // Set on the component before the next frame, so the first drive step already uses
        // four-wheel drive.
        player.GetComponent<DontHitPlayer>().is4Drive = true;
        // BL at 101 rpm against an untouched BR is enough for BL to lose its torque, while BR and
        // the front wheels drive.
        player.GetComponentsInChildren<WheelCollider>().First(w => w.name == "BL").rpm = 101;
        string state = game.Do("axis Vertical 1", "wait 0.02", "state Player");
        Assert.Contains("wheel FL: motor 2000", state);
        Assert.Contains("wheel BL: motor 0", state);
        Assert.Contains("wheel BR: motor 2000", state);
        // Braking takes the drive off the front wheels too.
        Assert.Contains("wheel FR: motor 0, brake 15000", game.Do("axis Vertical -1", "speed Player 20", "wait 0.02", "state Player"));
    }

    [Fact]
    public void DriftScoreMultiplierAndFinish()
    {
        Session game = Level(4);
        // Holding speed 30 with the car turned 30 degrees for one second shows a score of 30.
        string screen = game.Do("speed Player 30", "turn Player 30", "wait 1", "show");
        Assert.Contains("scoreText: \"30\"", screen);
        // At 2.5 s in total the multiplier slider reads 2.5; at 5.1 s the text reads X2.
        Assert.Contains("multpSlider: 2.5\n", game.Do("wait 1.5", "show"));
        Assert.Contains("multpText: \"X2\"", game.Do("wait 2.6", "show"));
        // Straightening out for just over 5 s drops the multiplier back to X1.
        Assert.Contains("multpText: \"X1\"", game.Do("turn Player 0", "wait 5.02", "show"));

        // In the Finish trigger DriftCounter is the only component left enabled, and the wheels
        // get 2000 of brake and no torque.
        string state = game.Do("enter Finish Player", "wait 0.02", "state Player");
        Assert.Contains("enabled: DriftCounter\n", state);
        Assert.Contains("wheel FR: motor 0, brake 2000", state);
        Assert.Contains("wheel BL: motor 0, brake 2000", state);
        // The result is saved about 3 s after the finish: nothing at 2.9 s, then the message and
        // Level5 = 1 after 0.12 s more.
        Assert.Equal("", game.Do("wait 2.9", "prefs"));
        Assert.Contains("fClabelText: \"YOU LOOK LONELY\"", game.Do("wait 0.12", "show"));
        Assert.Equal("Level5 = 1\n", game.Do("prefs"));
        // Exit shows LOADING first; the scene changes one frame later.
        Assert.Contains("fClabelText: \"LOADING\"", game.Do("click DriftCounter.Exit", "show"));
        Assert.Equal("scene MainScene\n", game.Do("wait 0.02"));
    }

    [Fact]
    public void LightsLoopAndEveryBuildingGetsItsOwnMaterialsBack()
    {
        Session game = Level(4);
        // Level 4 has no object named music.
        Assert.Contains("no object music", game.Do("state music"));
        // The timeline is traced by waits: bina2 black at 0 s, grid white at 0.5 s, bina3 black at
        // 1.5 s and bina1 white at 2 s.
        Assert.Contains("renderer bina2: wall1, black, wall1", game.Do("state bina2"));
        Assert.Contains("renderer grid: white, floor", game.Do("wait 0.5", "state grid"));
        Assert.Contains("renderer bina3: wall1, black, wall1", game.Do("wait 1", "state bina3"));
        Assert.Contains("renderer bina1: wall1, white, wall1", game.Do("wait 0.5", "state bina1"));
        // At 3 s bina2 wears its own three materials instead of the shared wall1 set, and the grid
        // shows lines.
        Assert.Contains("renderer bina2: wall2, neon2, roof2", game.Do("wait 1", "state bina2"));
        Assert.Contains("renderer grid: lines, floor", game.Do("state grid"));
        // Two seconds later the cycle has looped back to where it began.
        Assert.Contains("renderer bina2: wall1, black, wall1", game.Do("wait 2", "state bina2"));
    }

    [Fact]
    public void MinimapCameraFollowsFromAbove()
    {
        // The camera takes the player's x and z at a height of 80, plus the player's heading, and
        // looks straight down.
        Assert.Contains("minimapCamera at (10, 80, 20), heading 30, pitch 90", Level(4).Do("move Player 10 0 20", "turn Player 30", "wait 0.02", "state minimapCamera"));
    }
}
