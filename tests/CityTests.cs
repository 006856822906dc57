/*
 * Plays the city scene through Session commands and checks the player's car. The checks cover
 * driving, brakes, reverse, steering, dashboard, lights, trails, materials, collision flash, reset
 * and car swap, plus the mission starter. The traffic cars are checked as they drive between
 * nodes, brake when blocked, and are removed and replaced. The route gizmos, minimap, free-look
 * camera, engine pitch, buildings and time scale are checked too. Each test starts from its own
 * City session 0.06 s in, and waits advance time in 0.02 s frames.
 */
using UnityEngine;
using Xunit;

public class CityTests
{
    // The load, the city's first frame (Start, traffic spawned), then the traffic's first.
    static Session City() { return Play.From("playGame", "0.06"); }

    [Fact]
    public void MainCarDrivesBrakesReversesAndSteers()
    {
        Session game = City();
        // Full throttle gives the rear wheel 2000 and full right steers the front wheel 3 at a
        // standstill.
        string state = game.Do("axis Vertical 1", "axis Horizontal 1", "wait 0.02", "state Player");
        Assert.Contains("wheel BL: motor 2000, brake 0", state);
        Assert.Contains("wheel FL: motor 0, brake 0, steer 3,", state);
        Assert.Contains("direksiyon at (0, 0, 0), heading 90, pitch 32.4", game.Do("state direksiyon"));
        Assert.Contains("gasSlider: 1\n  speedSlider: 0.5", game.Do("speed Player 30", "wait 0.02", "show"));

        // Backward input at speed 20 is expected to brake the front wheels with 15000 and cut the
        // rear motor. Once stopped, the same input drives backward with -2500.
        state = game.Do("axis Vertical -1", "speed Player 20", "wait 0.02", "state Player");
        Assert.Contains("wheel FR: motor 0, brake 15000", state);
        Assert.Contains("wheel BR: motor 0, brake 0", state);
        Assert.Contains("wheel BL: motor -2500, brake 0", game.Do("speed Player 0", "wait 0.02", "state Player"));
        Assert.Contains("wheel BR: motor -2500, brake 1000, steer 0, stiffness 0.7", game.Do("press Space", "wait 0.02", "state Player"));
        Assert.Contains("wheel BR: motor -2500, brake 0, steer 0, stiffness 1.5", game.Do("release Space", "wait 0.02", "state Player"));
    }

    [Fact]
    public void DashboardLightsTrailsAndMaterialsFollowTheCar()
    {
        Session game = City();
        // At speed 35 the first three dashboard lights are on and the last two off.
        game.Do("speed Player 35", "wait 0.02");
        foreach (string light in new[] { "speed1", "speed2", "speed3" }) { Assert.DoesNotContain("inactive", game.Do("state " + light)); }
        foreach (string light in new[] { "speed4", "speed5" }) { Assert.Contains("inactive", game.Do("state " + light)); }

        // Sliding 10 degrees: rear trails only; 30 degrees: front ones too.
        string state = game.Do("turn Player 10", "wait 0.02", "state Player");
        Assert.Contains("trail trailBL: shine, emitting", state);
        Assert.Contains("trail trailFL: shine\n", state);
        Assert.Contains("trail trailFL: shine, emitting", game.Do("turn Player 30", "wait 0.02", "state Player"));

        // Braking turns the body and rear trails to the brake material; 0.2 s after letting go
        // they are back to shine.
        state = game.Do("turn Player 0", "axis Vertical -1", "wait 0.04", "state Player");
        Assert.Contains("renderer body: brake, glass, trim", state);
        Assert.Contains("trail trailBR: brake", state);
        state = game.Do("axis Vertical 0", "wait 0.2", "state Player");
        Assert.Contains("renderer body: shine, glass, trim", state);
        Assert.Contains("trail trailBR: shine", state);

        // Holding C for 0.6 s switches to the cam view, which hides gasSlider. Holding L for 0.52
        // s turns on dark mode for the body, interior and trails.
        game.Do("press C", "wait 0.6", "release C");
        Assert.DoesNotContain("inactive", game.Do("state cam"));
        Assert.DoesNotContain("gasSlider", game.Do("show"));
        state = game.Do("press L", "wait 0.52", "release L", "state Player");
        Assert.Contains("renderer body: dark, glass, trim", state);
        Assert.Contains("trail trailFR: dark", state);
        Assert.Contains("renderer interior_body: dark, seats, trim", state);
    }

    [Fact]
    public void SlowCarBlinksAndACollisionFlashesTheBody()
    {
        Session game = City();
        // The blinking light is off at 0.16 s and on 0.5 s later.
        Assert.Contains("inactive", game.Do("wait 0.1", "state blinking"));
        Assert.DoesNotContain("inactive", game.Do("wait 0.5", "state blinking"));

        // A hit from selectCar flashes the body dark, then shine after 0.5 s, then dark after
        // another 0.5 s, and it is back to shine 3.6 s after the hit.
        Assert.Contains("renderer body: dark", game.Do("hit Player selectCar", "state Player"));
        Assert.Contains("renderer body: shine", game.Do("wait 0.5", "state Player"));
        Assert.Contains("renderer body: dark", game.Do("wait 0.5", "state Player"));
        Assert.Contains("renderer body: shine", game.Do("wait 2.6", "state Player"));
        // Dark mode chosen during the flash is where it ends.
        Assert.Contains("renderer interior_body: dark", game.Do("hit Player selectCar", "wait 0.6", "press L", "wait 0.02", "release L", "wait 3", "state Player"));
    }

    [Fact]
    public void ResetPutsTheStoppedCarOnTheNearestNode()
    {
        Session game = City();
        // From (25, 3, 55) the nearest node is (30, 0, 60); the reset moves the car there and
        // stops it.
        string state = game.Do("move Player 25 3 55", "speed Player 10", "tap R", "state Player");
        Assert.Contains("Player at (30, 0, 60)", state);
        Assert.Contains("speed 0", state);
    }

    [Fact]
    public void SelectCarSwapsThePlayersCar()
    {
        Session game = City();
        // Two physics steps in one frame swap the car once.
        game.Do("move Player 20 0 0", "press Alpha1", "stay selectCar Player", "stay selectCar Player", "release Alpha1", "wait 0.02");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"), g => g.name == "car(Clone)");
        Assert.StartsWith("car(Clone) at (20, 0, 8)", game.Do("state Player"));
        Assert.DoesNotContain("car_add", game.Do("state Player"));
        // A gear every half second while Shift is held.
        Assert.Contains("wheel BL: motor 5000", game.Do("axis Vertical 1", "press LeftShift", "wait 1.1", "release LeftShift", "state Player"));
        // Holding LeftControl for 0.52 s drops one gear, which halves the 5000 to 2500.
        Assert.Contains("wheel BR: motor 2500", game.Do("press LeftControl", "wait 0.52", "release LeftControl", "state Player"));

        game.Do("move Player 20 0 0", "press Alpha2", "stay selectCar Player", "release Alpha2", "wait 0.02");
        string state = game.Do("axis Horizontal -0.5", "wait 0.02", "state Player");
        Assert.StartsWith("car2(Clone) at (20, 0, 8)", state);
        Assert.Contains("force (0, 0, 10)", state);
        Assert.Contains("wheel FR: motor 0, brake 0, steer -12.5", state);
    }

    [Fact]
    public void MissionStarterSendsThePlayerToTheFirstUnfinishedMission()
    {
        string[] missions = { "Rabbit", "Bomb", "Drift", "Frisbee", "FAcA_2", "AITalk", "FAcA" };
        Session game = City();
        Assert.DoesNotContain("missionText", game.Do("show"));
        // Each round marks one more level done before reloading, so with Level1 to Level i saved
        // the starter must send the player to mission i: none saved gives Rabbit, and all six
        // saved gives FAcA.
        for (int i = 0; i < missions.Length; i++)
        {
            if (i > 0) { PlayerPrefs.SetInt("Level" + i, 1); }
            // PlayerPrefs live in memory for the whole run, so the levels saved in earlier rounds
            // are still there after each load.
            game.Do("load MainScene", "move Player 10 0 -7", "wait 0.02");
            Assert.Contains("missionText", game.Do("show"));
            Assert.Equal("scene " + missions[i] + "\n", game.Do("tap Return", "wait 0.02"));
        }
        game.Do("load MainScene", "move Player -10 0 -7", "wait 0.02");
        Assert.Contains("facaText", game.Do("show"));
        Assert.Equal("scene FAcA\n", game.Do("tap Return"));
    }

    [Fact]
    public void TrafficDrivesNodeToNodeAndClearsItself()
    {
        Session game = City();
        // The taxi heads for node1, 45 degrees to its right: sin 45 x 35.
        string state = game.Do("state taxi(Clone)");
        Assert.Contains("wheel FL: motor 0, brake 0, steer 24.749", state);
        Assert.Contains("wheel BL: motor 1500", state);
        Assert.Contains("wheel BL: motor 0", game.Do("speed taxi(Clone) 10", "wait 0.02", "state taxi(Clone)"));
        // Within 3 of node1 its next target is node2, straight ahead.
        Assert.Contains("steer 0,", game.Do("move taxi(Clone) 30 0 58", "wait 0.02", "state taxi(Clone)"));

        // Blocked by the van: brakes, and is gone 3 s after 10 s of it.
        game.Do("move van(Clone) 30 0 65", "wait 0.02");
        // The van placed 7 ahead of the taxi blocks it, so the taxi brakes with 100. Waiting 13 s
        // covers 10 s blocked plus 3 s until removal, and one more second brings a new taxi at (0,
        // 0, 30).
        Assert.Contains("wheel BL: motor 0, brake 100", game.Do("state taxi(Clone)"));
        game.Do("wait 13");
        Assert.Contains("no object taxi(Clone)", game.Do("state taxi(Clone)"));
        Assert.Contains("taxi(Clone) at (0, 0, 30)", game.Do("wait 1", "state taxi(Clone)"));
    }

    [Fact]
    public void StuckTrafficBacksUpAndFarTrafficGoes()
    {
        Session game = City();
        // After 2.1 s the stuck van reverses with -1500 and drives forward again a second later.
        // Once the player is moved 600 away, the van is gone 3 s later.
        Assert.Contains("wheel BL: motor -1500", game.Do("wait 2.1", "state van(Clone)"));
        Assert.Contains("wheel BL: motor 1500", game.Do("wait 1", "state van(Clone)"));
        Assert.Contains("no object van(Clone)", game.Do("move Player 0 0 600", "wait 3", "state van(Clone)"));
    }

    [Fact]
    public void OverlappingTrafficDropsAndIsReplaced()
    {
        Session game = City();
        // Touching the taxi drops the van to y -10. It is removed about 3 s later, and a new van
        // appears at (30, 0, 100) a second after that.
        Assert.Contains("van(Clone) at (30, -10, 100)", game.Do("hit van(Clone) taxi(Clone)", "state van(Clone)"));
        Assert.Contains("no object van(Clone)", game.Do("wait 3.02", "state van(Clone)"));
        Assert.Contains("van(Clone) at (30, 0, 100)", game.Do("wait 1", "state van(Clone)"));
    }

    [Fact]
    public void GizmosDrawEveryRouteAndNode()
    {
        string drawn = City().Do("gizmos");
        // The node at (30, 0, 100) draws its two route lines before its radius-3 sphere.
        Assert.Contains("line (30, 0, 100) (0, 0, 130)\nline (30, 0, 100) (-30, 0, 80)\nsphere (30, 0, 100) radius 3", drawn);
        // Splitting on a word gives one more piece than it has occurrences, so this counts 6 route
        // lines and 5 node spheres.
        Assert.Equal(6, drawn.Split("line").Length - 1);
        Assert.Equal(5, drawn.Split("sphere").Length - 1);
    }

    [Fact]
    public void MinimapMarkerFollowsThePlayer()
    {
        Assert.Contains("minimapMarker at (-90.03, 50, -1654.84), heading 30, pitch 90", City().Do("turn Player 30", "move Player 100 0 200", "wait 0.02", "state minimapMarker"));
    }

    [Fact]
    public void FreeLookEasesTowardThePitchOnceEveryNineTenths()
    {
        Session game = City();
        game.Do("turn Player 0 15");
        // The axis is still 0.5 at 0.92 s. The update before 0.96 s aims at 15 / 60 + 0.5 = 0.75
        // and gives 0.5 + (0.75 - 0.5) x 0.01 = 0.5025, shown as 0.503.
        Assert.Contains("y axis 0.5", game.Do("wait 0.86", "state FreeLook"));
        // Lerp from 0.5 toward 15 / 60 + 0.5 by 0.02 x 0.5.
        Assert.Contains("y axis 0.503", game.Do("wait 0.04", "state FreeLook"));
        Assert.Contains("y axis 0.503", game.Do("turn Player 0 40", "wait 0.9", "state FreeLook"));
    }

    [Fact]
    public void EnginePitchFollowsSpeed()
    {
        Session game = City();
        // Speed 3 gives pitch 0.5, 25 gives 1 and 70 gives 2. The commas keep 1 and 2 from
        // matching longer numbers such as 1.5.
        Assert.Contains("audio pitch 0.5", game.Do("speed Player 3", "wait 0.02", "state Player"));
        Assert.Contains("audio pitch 1,", game.Do("speed Player 25", "wait 0.02", "state Player"));
        Assert.Contains("audio pitch 2,", game.Do("speed Player 70", "wait 0.02", "state Player"));
    }

    [Fact]
    public void BuildingsAreLoweredScaledAndTurned()
    {
        Session game = City();
        // Both buildings sit 2 below the ground with scale (150, 150, 400); violetbina is turned
        // to heading 210 and pitch 270.
        Assert.Contains("turqbina at (100, -2, 100), heading 0, pitch 0, scale (150, 150, 400)", game.Do("state turqbina"));
        Assert.Contains("violetbina at (-100, -2, 100), heading 210, pitch 270, scale (150, 150, 400)", game.Do("state violetbina"));
    }

    [Fact]
    public void CityControlRestoresTheTimeScaleOnLoad()
    {
        Session game = City();
        // Time.timeScale survives scene loads, so the 1 seen after loading comes from the city
        // scene setting it back.
        Time.timeScale = 0;
        Assert.Contains("time scale 1", game.Do("load MainScene", "show"));
    }
}
