/*
 * Exercises the Level5 duel, in which the player and an opponent car throw disks at each other, by
 * typing commands into a Session. Duel opens 0.04 s in, while the three-second countdown still
 * runs. Started opens 3.08 s in, after both cars' driving components are enabled. Tests cover the
 * countdown, throwing cadence, the opponent's steering, hits toward a win or a loss, the pause
 * buttons and the player's car.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FrisbeeTests
{
    static Session Duel() { return Play.From("Level5", "0.04"); }

    // Past the countdown, with both cars enabled.
    static Session Started() { return Play.From("Level5", "3.08"); }

    [Fact]
    public void CountdownKeepsBothCarsDisabled()
    {
        Session game = Duel();
        // At 0.54 s the countdown reads 3, and each car has only its throwing components enabled.
        Assert.Contains("CountdownText: \"3\"", game.Do("wait 0.5", "show"));
        Assert.Contains("enabled: DiskThrower, Player_DiskThrower\n", game.Do("state Player"));
        Assert.Contains("enabled: DiskThrower\n", game.Do("state Npc"));
        Assert.Contains("CountdownText: \"2\"", game.Do("wait 1", "show"));
        Assert.Contains("CountdownText: \"1\"", game.Do("wait 1", "show"));
        // Three seconds on, the countdown text is gone and sanddBox_player and Frisbee_NPC are
        // enabled.
        Assert.DoesNotContain("CountdownText", game.Do("wait 1", "show"));
        Assert.Contains("enabled: sanddBox_player, DiskThrower", game.Do("state Player"));
        Assert.Contains("enabled: Frisbee_NPC, DiskThrower", game.Do("state Npc"));
    }

    [Fact]
    public void HoldingFThrowsOneDiskEveryFiveSeconds()
    {
        Session game = Started();
        // Holding F throws at once: the disk starts 2.5 ahead of the player, moves at 40 along z,
        // and is tinted diskColor on its body and trail.
        string state = game.Do("press F", "wait 0.02", "state disk(Clone)");
        Assert.Contains("disk(Clone) at (0, 1, 2.5), heading 0", state);
        Assert.Contains("velocity (0, 0, 40)", state);
        Assert.Contains("renderer disk(Clone): diskColor", state);
        Assert.Contains("trail disk(Clone): diskColor", state);
        // Just under 5 s after the throw, diskPlace is still inactive and the moved disk still
        // exists.
        Assert.Contains("inactive", game.Do("move disk(Clone) 0 1 100", "wait 4.9", "state diskPlace"));
        Assert.Contains("disk(Clone) at (0, 1, 100)", game.Do("state disk(Clone)"));
        // The next one comes after 5 s; the first is gone 10 s after it was made.
        Assert.Contains("disk(Clone) at (0, 1, 2.5)", game.Do("wait 0.2", "release F", "wait 5", "state disk(Clone)"));
        // By about 15.3 s, more than 10 s after each throw, no disk is left and diskPlace is
        // active again.
        Assert.Contains("no object disk(Clone)", game.Do("wait 5.2", "state disk(Clone)"));
        Assert.DoesNotContain("inactive", game.Do("state diskPlace"));
    }

    /// <summary>
    /// Pulls the FL steer angle out of a state dump; with no match the group is empty and
    /// float.Parse throws.
    /// </summary>
    static float Steer(string state)
    {
        return float.Parse(System.Text.RegularExpressions.Regex.Match(state, "wheel FL: .*steer ([-0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void OpponentChasesThrowsAndBacksUp()
    {
        Session game = Started();
        // The opponent's disk waits at z 57.5 facing 180, opposite the player's heading of 0.
        Assert.Contains("disk_npc(Clone) at (0, 1, 57.5), heading 180", game.Do("state disk_npc(Clone)"));
        // Its parts face its way.
        Assert.Contains("disk_npcPlace at (0, 1, 57.5), heading 180", game.Do("state disk_npcPlace"));
        // The player 45 degrees to its left: toward sin 45 x 25, by 0.12 a step.
        string state = game.Do("move Player 30 0 30", "wait 0.02", "state Npc");
        // Worked: the target is sin 45 × 25 ≈ 17.678, and one 0.12 step from 0 gives 2.121,
        // negative because the player is to the left.
        Assert.Contains("wheel FL: motor 0, brake 0, steer -2.121", state);
        Assert.Contains("wheel BL: motor 2000", state);
        // At speed 120 the rear torque is cut.
        Assert.Contains("wheel BR: motor 0", game.Do("speed Npc 120", "wait 0.02", "state Npc"));
        // Held at speed 0 for just over 2 s, the opponent backs up with -2500.
        state = game.Do("speed Npc 0", "wait 2.06", "state Npc");
        Assert.Contains("wheel BL: motor -2500", state);
        // Mirrored while backing up, and full lock with the player straight behind.
        float steer = Steer(state);
        // Backing up, the target flips to +17.678 and the angle closes 12% of the remaining gap
        // each frame.
        Assert.Equal(steer + (17.678f - steer) * 0.12f, Steer(game.Do("wait 0.02", "state Npc")), 2);
        steer = Steer(game.Do("state Npc"));
        // With the player at z 100 the target is -25; for example, from 10 one frame gives 10 +
        // (-35) × 0.12 = 5.8.
        Assert.Equal(steer + (-25 - steer) * 0.12f, Steer(game.Do("move Player 0 0 100", "wait 0.02", "state Npc")), 2);
        // A second later it drives forward again.
        Assert.Contains("wheel BL: motor 2000", game.Do("wait 1", "state Npc"));
    }

    [Fact]
    public void FiveHitsEndTheDuel()
    {
        Session game = Started();
        // Four hits are checked one at a time; the fifth, below, ends the duel.
        for (int hit = 1; hit < 5; hit++)
        {
            string shown = game.Do("tap F", "hit Npc disk(Clone)", "wait 0.02", "show");
            // Each hit takes 0.2 off npcSlider, printed with at most one decimal; for example, hit
            // 3 gives 1 - 0.6 = 0.4.
            Assert.Contains("npcSlider: " + (1 - hit * 0.2).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture), shown);
            // The disk that hit is destroyed.
            Assert.Contains("no object disk(Clone)", game.Do("state disk(Clone)"));
            if (hit == 1)
            {
                // The first hit spawns hitAnim, which grows from 1.2 to 1.6 within 0.1 s and is
                // gone by 0.5 s.
                Assert.Contains("scale (1.2, 1.2, 1.2)", game.Do("state hitAnim(Clone)"));
                Assert.Contains("scale (1.6, 1.6, 1.6)", game.Do("wait 0.1", "state hitAnim(Clone)"));
                Assert.Contains("no object hitAnim(Clone)", game.Do("wait 0.4", "state hitAnim(Clone)"));
            }
            // Five seconds let the next throw come due.
            game.Do("wait 5");
        }
        // Escape is tapped before the fifth hit, yet the finish freezes time, hides the pause
        // label and saves Level4 = 1.
        string screen = game.Do("tap F", "tap Escape", "hit Npc disk(Clone)", "show");
        Assert.Contains("time scale 0", screen);
        Assert.Contains("npcSlider: 0", screen);
        Assert.Contains("fClabelText: \"COMPLETED\"", screen);
        Assert.DoesNotContain("pauseLabel", screen);
        Assert.Equal("Level4 = 1\n", game.Do("prefs"));

        game = Started();
        // Five hits on the player lose the duel and save nothing.
        for (int hit = 1; hit <= 5; hit++) { game.Do("hit Player disk_npc(Clone)", "wait 5.02"); }
        screen = game.Do("show");
        Assert.Contains("playerSlider: 0", screen);
        Assert.Contains("fClabelText: \"FAILED\"", screen);
        Assert.Equal("", game.Do("prefs"));
    }

    [Fact]
    public void PauseRestartAndQuit()
    {
        Session game = Started();
        string screen = game.Do("tap Escape", "show");
        Assert.Contains("time scale 0", screen);
        Assert.Contains("pauseLabel", screen);
        Assert.Contains("time scale 1", game.Do("tap Escape", "show"));
        // Restart from pause sets the time scale back to 1, and the countdown begins again.
        Assert.Contains("time scale 1", game.Do("tap Escape", "click FrisbeeManager.restart", "show"));
        Assert.Contains("CountdownText: \"3\"", game.Do("wait 0.04", "show"));
        // Quit must load the main scene even with the time scale forced to 0.
        Time.timeScale = 0;
        Assert.Equal("scene MainScene\n", game.Do("click FrisbeeManager.QuitButton", "wait 0.02"));
    }

    [Fact]
    public void PlayersCarDrivesBrakesReversesAndSteers()
    {
        Session game = Started();
        // At a stand the player's car matches the drift car: 2000 on BL and 3 degrees on the front
        // right.
        string state = game.Do("axis Vertical 1", "axis Horizontal 1", "wait 0.02", "state Player");
        Assert.Contains("wheel BL: motor 2000, brake 0", state);
        Assert.Contains("wheel FR: motor 0, brake 0, steer 3,", state);
        Assert.Contains("wheel BR: motor 0", game.Do("speed Player 120", "wait 0.02", "state Player"));
        // Reverse input brakes at 20 with 15000 on FL; at 0, one frame is enough to reverse with
        // -2500.
        Assert.Contains("wheel FL: motor 0, brake 15000", game.Do("axis Vertical -1", "speed Player 20", "wait 0.02", "state Player"));
        Assert.Contains("wheel BL: motor -2500, brake 0", game.Do("speed Player 0", "wait 0.02", "state Player"));
        Assert.Contains("wheel BL: motor -2500, brake 1000, steer 0, stiffness 0.7", game.Do("press Space", "wait 0.02", "state Player"));

        // A rear wheel spinning 100 rpm faster than the other gets no torque.
        GameObject.FindWithTag("Player").GetComponentsInChildren<WheelCollider>().First(w => w.name == "BR").rpm = 101;
        state = game.Do("release Space", "axis Vertical 1", "wait 0.02", "state Player");
        Assert.Contains("wheel BL: motor 2000", state);
        Assert.Contains("wheel BR: motor 0", state);
    }
}
