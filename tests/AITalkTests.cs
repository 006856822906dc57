/*
 * Plays the Level6 scene through text commands on a Session and checks the screen dumps, object
 * states and saved prefs. The checks cover the countdown that enables the player and the agent,
 * the typed story lines, the ending that drops the player and saves the level, pause, restart and
 * quit, and the agent's checkpoint and wall rewards. A Session keeps its state from one Do call to
 * the next, so every expected value depends on the waits before it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AITalkTests
{
    /// <summary>
    /// Starts 0.04 s in; the countdown test adds 0.5 + 1 + 1 + 0.54 to reach 3.08, the point where
    /// Begun starts and the player and agent are enabled.
    /// </summary>
    static Session Talk() { return Play.From("Level6", "0.04"); }

    // Past the countdown, the agent's first episode begun.
    static Session Begun() { return Play.From("Level6", "3.08"); }

    static string Story(string screen) { return Play.Text(screen, "storyText"); }

    [Fact]
    public void CountdownThenPlayerAndAgentAreEnabled()
    {
        Session game = Talk();
        Assert.Equal("3", Story(game.Do("wait 0.5", "show")));
        Assert.Equal("2", Story(game.Do("wait 1", "show")));
        Assert.Equal("1", Story(game.Do("wait 1", "show")));
        // Before the countdown ends the player has nothing enabled and the agent only its physics;
        // 0.54 s more turns on both controls.
        Assert.Contains("enabled: \n", game.Do("state Player"));
        Assert.Contains("enabled: AI_Physics\n", game.Do("state AI"));
        Assert.Contains("enabled: sanddBox_player\n", game.Do("wait 0.54", "state Player"));
        Assert.Contains("enabled: AI_Physics, AI_Agent\n", game.Do("state AI"));
    }

    [Fact]
    public void StoryLinesAreTypedAndHeld()
    {
        Session game = Begun();
        string typed = Story(game.Do("show"));
        // With typed as the expected start, this checks that the text shown so far is a prefix of
        // the full line. The next check expects 0.3 s, fifteen frames, to add five characters.
        Assert.StartsWith(typed, "AI: HELLO DRIVER.");
        // A 0.05 s wait lasts three 0.02 s frames.
        Assert.Equal("AI: HELLO DRIVER.".Substring(0, typed.Length + 5), Story(game.Do("wait 0.3", "show")));
        Assert.Equal("AI: HELLO DRIVER.", Story(game.Do("wait 2.5", "show")));
        Assert.StartsWith("AI: F", Story(game.Do("wait 0.6", "show")));
    }

    [Fact]
    public void EndingHidesTheStadiumDropsThePlayerAndSavesTheLevel()
    {
        Session game = Begun();
        Assert.StartsWith("AI: WHAT", Story(game.Do("wait 7", "show")));
        foreach (string part in new[] { "Stad_wall1", "Stad_wall2", "Stad_road" }) { Assert.Contains(", off", game.Do("state " + part)); }
        Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show"));
        // Once the line is typed, YOU FALL follows in slow motion.
        string last = "", screen = "";
        // Steps one 0.02 s frame at a time, for at most 300 frames, until the 0.4 time scale
        // shows. The story text is kept one frame behind, so last holds the line just before YOU
        // FALL begins.
        for (int frame = 0; frame < 300 && !screen.Contains("time scale 0.4"); frame++)
        {
            last = Story(screen);
            screen = game.Do("wait 0.02", "show");
        }
        Assert.Equal("AI: WHAT HAPPENS WHEN YOU DON'T HAVE THE PATH?", last);
        Assert.StartsWith("Y", Story(screen));
        Assert.Contains("Player at (5, -2, 0)", game.Do("state Player"));
        Assert.Equal("", game.Do("wait 7.4", "prefs"));
        screen = game.Do("wait 0.2", "show");
        Assert.Equal("YOU FALL", Story(screen));
        // The comma keeps this from matching the slow-motion 0.4: the game is now frozen.
        Assert.Contains("time scale 0,", screen);
        Assert.Contains("failCompleteLabel\n  fClabelText: \"COMPLETED\"", screen);
        Assert.Equal("Level6 = 1\n", game.Do("prefs"));
    }

    [Fact]
    public void PauseRestartAndQuit()
    {
        Session game = Begun();
        string screen = game.Do("tap Escape", "show");
        Assert.Contains("time scale 0", screen);
        Assert.Contains("pauseLabel", screen);
        Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show"));
        // Restart reloads the level, so 0.04 s later the countdown is back at 3.
        Assert.Equal("3", Story(game.Do("click AITalkLevel.restart", "wait 0.04", "show")));
        Assert.Equal("scene MainScene\n", game.Do("click AITalkLevel.quit", "wait 0.02"));
    }

    [Fact]
    public void AgentBeginsAtItsSpawnAndDrivesFromItsHeuristic()
    {
        Session game = Talk();
        game.Do("enter checkpoint0 AI", "turn AI 90", "speed AI 10", "wait 3.04");
        string state = game.Do("state AI");
        // Reads the agent's x; whatever turn and speed it was given, the episode start must put it
        // at z 20, heading 0, near its spawn.
        float x = float.Parse(Regex.Match(state, @"AI at \(([-0-9.]+), 0, 20\), heading 0,").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(x, -5, 5);
        Assert.Contains("speed 0,", state);
        // Checkpoints reset: the next one is checkpoint0, heading the car's way.
        Assert.Contains("reward 0, episodes 0 (last reward 0), observations 1\n", state);
        // The Heuristic passes the axes on: full throttle gives the rear wheel 2000 and full left
        // steers the front wheel -3.
        state = game.Do("axis Vertical 1", "axis Horizontal -1", "wait 0.02", "state AI");
        Assert.Contains("wheel BL: motor 2000", state);
        Assert.Contains("wheel FL: motor 0, brake 0, steer -3,", state);
    }

    [Fact]
    public void CheckpointRewardsFollowTheTrack()
    {
        Session game = Begun();
        Assert.Contains("reward 1, episodes 0 (last reward 0), observations 0\n", game.Do("enter checkpoint0 AI", "wait 0.02", "state AI"));
        // A repeated checkpoint costs 5, so 1 - 5 = -4. The next two in order add 1 each: -4 + 1 +
        // 1 = -2.
        Assert.Contains("reward -4,", game.Do("enter checkpoint0 AI", "state AI"));
        Assert.Contains("reward -2, episodes 0 (last reward 0), observations 1\n", game.Do("enter checkpoint1 AI", "enter checkpoint2 AI", "wait 0.02", "state AI"));
        // A car that is not in players is ignored.
        Assert.Contains("reward -2, episodes 0 (last reward 0), observations 1\n", game.Do("enter checkpoint1 Player", "enter checkpoint0 Player", "wait 0.02", "state AI"));

        game = new Session();
        Engine.Register("Reversed", () =>
        {
            Scenes.AITalk();
            // The first object with a CheckpointManager gets reversed set, so checkpoint2 becomes
            // the one rewarded 1.
            Engine.objects.Select(g => g.GetComponent<CheckpointManager>()).First(m => m != null).reversed = true;
        });
        Assert.Contains("reward 1, episodes 0 (last reward 0), observations 0\n", game.Do("load Reversed", "wait 3.04", "enter checkpoint2 AI", "wait 0.02", "state AI"));
    }

    [Fact]
    public void WallHitsAndContactEndEpisodes()
    {
        Session game = Begun();
        for (int i = 0; i < 19; i++) { game.Do("hit AI wall"); }
        // Each hit costs 0.5, so 19 x -0.5 = -9.5. The 20th makes -10, then -13 once the episode
        // ends. The new episode starts at 0 and its hit count starts over.
        Assert.Contains("reward -9.5, episodes 0", game.Do("state AI"));
        // The 20th hit ends the episode with -3 more.
        Assert.Contains("reward 0, episodes 1 (last reward -13)", game.Do("hit AI wall", "state AI"));
        Assert.Contains("reward -0.5, episodes 1", game.Do("hit AI wall", "state AI"));

        game = Begun();
        // These numbers fit -0.5 per hit plus -5 per second of contact: -0.5 - 5 x 1 = -5.5, then
        // -5.5 - 0.5 - 5 x 3.9 = -25.5.
        Assert.Contains("reward -5.5, episodes 0", game.Do("hit AI wall 1", "state AI"));
        // Contact adds up over the episode: past 5 s it ends with -10 more.
        Assert.Contains("reward -25.5, episodes 0", game.Do("hit AI wall 3.9", "state AI"));
        // From 4.9 s of contact, the sixth 0.02 s step passes 5 s: -25.5 - 0.5 - 6 x 0.02 x 5 - 10
        // = -36.6.
        Assert.Contains("episodes 1 (last reward -36.6)", game.Do("hit AI wall 0.2", "state AI"));
    }

    [Fact]
    public void AiPhysicsCutsTheFasterSpinningRearWheel()
    {
        Session game = Begun();
        // An rpm of 101 on BL before the step makes it the faster rear wheel, so only its motor
        // torque is cut.
        GameObject.FindWithTag("AI").GetComponentsInChildren<WheelCollider>().First(w => w.name == "BL").rpm = 101;
        string state = game.Do("axis Vertical 1", "wait 0.02", "state AI");
        Assert.Contains("wheel BL: motor 0", state);
        Assert.Contains("wheel BR: motor 2000", state);
    }
}
