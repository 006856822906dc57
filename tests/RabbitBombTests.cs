/*
 * Exercises the rabbit level (Level1) and the bomb level (Level2) by typing commands into a
 * Session. In the rabbit level the player follows a car named rabbit once a Header trigger is
 * entered; in the bomb level the player's speed is kept inside a band. RabbitBegun enters the
 * Header and waits 0.2 s, so its callers begin with the chase under way. Checks cover the typed
 * story, follow-distance warnings, completion and failure, the pause and level buttons, the
 * rabbit's driving, and the bomb's timer, music pitch and blink rate.
 */
using System.Globalization;
using Xunit;

public class RabbitBombTests
{
    static Session Level(int number) { return Play.From("Level" + number, "0.04"); }

    static Session RabbitBegun()
    {
        Session game = Level(1);
        // Entering the Header starts the chase; 0.2 s lets car_add enable and the story begin
        // typing.
        game.Do("enter Header Player", "wait 0.2");
        return game;
    }

    [Fact]
    public void RabbitWaitsForThePlayerToEnterTheHeader()
    {
        Session game = Level(1);
        // Before the Header, the player lists no enabled component and the story is blank.
        Assert.Contains("enabled: \n", game.Do("wait 1", "state Player"));
        Assert.Equal("", Play.Text(game.Do("show"), "storyText"));
        // The Header is destroyed on entry, and car_add is enabled within 0.1 s.
        Assert.Contains("no object Header", game.Do("enter Header Player", "wait 0.02", "state Header"));
        Assert.Contains("enabled: car_add\n", game.Do("wait 0.1", "state Player"));
        Assert.NotEqual("", Play.Text(game.Do("wait 0.1", "show"), "storyText"));
    }

    [Fact]
    public void StoryIsTypedOneCharacterAtATimeAndHeld()
    {
        Session game = RabbitBegun();
        const string first = "PASSENGER: I KNOW. YOU ONLY CALL ME WHEN SOMETHING IS REALLY IMPORTANT.";
        string typed = Play.Text(game.Do("show"), "storyText");
        // Only a prefix of the first line has been typed so far.
        Assert.StartsWith(typed, first);
        // A 0.05 s wait lasts three 0.02 s frames.
        Assert.Equal(first.Substring(0, typed.Length + 10), Play.Text(game.Do("wait 0.6", "show"), "storyText"));
        // By 4.2 s more the whole line is shown and held; 2 s later the next line starts with W.
        Assert.Equal(first, Play.Text(game.Do("wait 4.2", "show"), "storyText"));
        Assert.Equal("W", Play.Text(game.Do("wait 2", "show"), "storyText").Substring(0, 1));
    }

    [Fact]
    public void FollowDistanceWarnsThenFails()
    {
        Session game = RabbitBegun();
        // Moving the player 15 closer drops the slider from 0.3 to 0.225 and shows TOO CLOSE.
        Assert.Contains("distanceSlider: 0.3\n  warningText: \"\"", game.Do("show"));
        Assert.Contains("distanceSlider: 0.225\n  warningText: \"TOO CLOSE\"", game.Do("move Player 0 0 15", "wait 0.02", "show"));
        // At z -25 the losing warning shows; at 10 neither warning does.
        Assert.Contains("warningText: \"YOU ARE LOSING HER\"", game.Do("move Player 0 0 -25", "wait 0.02", "show"));
        Assert.Contains("warningText: \"\"", game.Do("move Player 0 0 10", "wait 0.02", "show"));
        // At -30.5 the gap passes the fail limit, so time freezes and FAILED shows.
        string screen = game.Do("move Player 0 0 -30.5", "wait 0.02", "show");
        Assert.Contains("time scale 0", screen);
        Assert.Contains("fClabelText: \"FAILED\"", screen);
    }

    [Fact]
    public void RabbitReachingDestOrTheLastLineCompletesTheLevel()
    {
        Session game = RabbitBegun();
        // Both moves keep the rabbit 60 ahead; only the second position, x 40 and z 178, completes
        // the level and saves Level1 = 1.
        Assert.DoesNotContain("COMPLETED", game.Do("move Player 0 0 58", "move rabbit 0 0 118", "wait 0.02", "show"));
        string screen = game.Do("move Player 40 0 118", "move rabbit 40 0 178", "wait 0.02", "show");
        Assert.Contains("time scale 0", screen);
        Assert.Contains("fClabelText: \"COMPLETED\"", screen);
        Assert.Equal("Level1 = 1\n", game.Do("prefs"));

        game = RabbitBegun();
        // Left alone, the level completes between 150 and 160 s.
        Assert.DoesNotContain("COMPLETED", game.Do("wait 150", "show"));
        Assert.Contains("fClabelText: \"COMPLETED\"", game.Do("wait 10", "show"));
    }

    [Fact]
    public void LevelPauseLocksAfterTheEndAndRestartAndQuitLoad()
    {
        // The same pause, fail and button checks run for both levels, with the buttons on
        // different objects.
        foreach (int level in new[] { 1, 2 })
        {
            Session game = level == 1 ? RabbitBegun() : Level(2);
            string screen = game.Do("tap Escape", "show");
            Assert.Contains("time scale 0", screen);
            Assert.Contains("  pauseLabel", screen);
            Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show"));
            // Driving at 35, then jumping 100 behind and stopping for 2.1 s fails either level.
            game.Do("speed Player 35", "wait 0.4", "move Player 0 0 -100", "speed Player 0", "wait 2.1");
            Assert.Contains("FAILED", game.Do("show"));
            // After the finish, Escape no longer pauses and time stays frozen.
            Assert.DoesNotContain("pauseLabel", game.Do("tap Escape", "show"));
            Assert.Contains("time scale 0", game.Do("show"));
            string name = level == 1 ? "Level_Rabbit" : "Bomb";
            // Restart sets the time scale back to 1, and one frame later the reloaded level shows
            // no FAILED.
            Assert.Contains("time scale 1", game.Do("click " + name + ".restart", "show"));
            Assert.DoesNotContain("FAILED", game.Do("wait 0.02", "show"));
            Assert.Equal("scene MainScene\n", game.Do("click " + name + ".quit", "wait 0.02"));
        }
    }

    [Fact]
    public void RabbitSteersDrivesBacksUpAndDestroysWhatItHits()
    {
        Session game = RabbitBegun();
        // With the player 45 degrees to its left, the rabbit steers -24.749 (35 × sin 45) in one
        // frame, with no gradual approach.
        string state = game.Do("move Player 30 0 30", "move rabbit 30 0 90", "wait 0.02", "state rabbit");
        Assert.Contains("wheel FL: motor 0, brake 0, steer -24.749", state);
        Assert.Contains("wheel BL: motor 2500", state);
        // At speed 10 the rabbit's torque is cut.
        Assert.Contains("wheel BL: motor 0", game.Do("speed rabbit 10", "wait 0.02", "state rabbit"));
        // Stopped for just over 2 s, it reverses with the steering mirrored, then drives forward
        // again 1 s later.
        state = game.Do("speed rabbit 0", "wait 2.06", "state rabbit");
        Assert.Contains("wheel FL: motor 0, brake 0, steer 24.749", state);
        Assert.Contains("wheel BL: motor -2500", state);
        Assert.Contains("wheel BL: motor 2500", game.Do("wait 1", "state rabbit"));

        // Entering window destroys the building, while entering ground leaves the ground in place.
        Assert.Contains("no object building", game.Do("enter rabbit window", "wait 0.02", "state building"));
        Assert.Contains("ground at", game.Do("enter rabbit ground", "wait 0.02", "state ground"));
    }

    [Fact]
    public void BombTimerStartsAtThirtyAndCountsDown()
    {
        Session game = Level(2);
        // The timer stays blank until the car moves; 0.22 s at 30 puts it between 119.8 and 119.9.
        Assert.Equal("", Play.Text(game.Do("wait 1", "show"), "timerText"));
        game.Do("speed Player 30", "wait 0.22");
        float first = float.Parse(Play.Text(game.Do("show"), "timerText"), CultureInfo.InvariantCulture);
        Assert.InRange(first, 119.8f, 119.9f);
        // Compared as invariant text, so the display must drop exactly 1 with the same digits.
        Assert.Equal((first - 1).ToString(CultureInfo.InvariantCulture), Play.Text(game.Do("wait 1", "show"), "timerText"));
    }

    [Fact]
    public void BombSpeedBandSetsThePitchFailsOrCompletes()
    {
        Session game = Level(2);
        // At 35 the pitch is 1; at 28 for 3 s it rises to 1.2 with no failure yet; at 26 for 2.02
        // s the level fails and the pitch returns to 1.
        game.Do("speed Player 35", "wait 0.3");
        Assert.Contains("audio pitch 1,", game.Do("state music"));
        Assert.Contains("audio pitch 1.2", game.Do("speed Player 28", "wait 3", "state music"));
        Assert.DoesNotContain("FAILED", game.Do("show"));
        Assert.Contains("fClabelText: \"FAILED\"", game.Do("speed Player 26", "wait 2.02", "show"));
        Assert.Contains("audio pitch 1,", game.Do("state music"));

        game = Level(2);
        // Holding 35 for 121 s completes the level, freezes time and saves Level2 = 1.
        string screen = game.Do("speed Player 35", "wait 121", "show");
        Assert.Contains("fClabelText: \"COMPLETED\"", screen);
        Assert.Contains("time scale 0", screen);
        Assert.Equal("Level2 = 1\n", game.Do("prefs"));
    }

    /// <summary>
    /// Counts how often the bomb's state dump changes over 60 frames of 0.02 s, that is 1.2 s.
    /// </summary>
    static int BombChanges(Session game)
    {
        int changes = 0;
        string last = game.Do("state bomb");
        for (int i = 0; i < 60; i++)
        {
            string now = game.Do("wait 0.02", "state bomb");
            if (now != last) { changes++; }
            last = now;
        }
        return changes;
    }

    [Fact]
    public void BombBlinksSlowlyInsideTheBandAndFastOutside()
    {
        Session game = Level(2);
        // Over 1.2 s: a change every 0.3 s inside 30..45, every 0.1 s outside.
        game.Do("speed Player 35", "wait 0.3");
        // Worked: 1.2 / 0.3 gives 4 changes inside the band and 1.2 / 0.1 gives 12 outside; one
        // fewer is allowed for where the window falls.
        Assert.InRange(BombChanges(game), 3, 4);
        game.Do("speed Player 20", "wait 0.3");
        Assert.InRange(BombChanges(game), 11, 12);
    }
}
