/*
 * Builds a one-car scene with AI_Physics and AI_Controller and checks that the keyboard axes and
 * Space reach its wheels as throttle, a cut at top speed, braking and handbrake.
 */
using UnityEngine;
using Xunit;

public class AiControllerTests
{
    [Fact]
    public void AiControllerDrivesTheAiCarByHand()
    {
        Session game = new Session();
        Engine.Register("Garage", () => Scenes.Car("AI", "AI", Vector3.zero, 0, typeof(AI_Physics), typeof(AI_Controller)));
        game.Do("load Garage", "axis Vertical 1", "axis Horizontal -1", "wait 0.06");
        // The controller's input reaches the physics one step late: torqueCurve(0) is 4.
        string state = game.Do("state AI");
        Assert.Contains("wheel BL: motor 2000, brake 0", state);
        Assert.Contains("wheel FL: motor 0, brake 0, steer -5.64", state);

        Assert.Contains("wheel BR: motor 0", game.Do("speed AI 120", "wait 0.02", "state AI"));

        // The test expects backward input while moving at 20 to brake the front wheel instead of
        // reversing.
        state = game.Do("axis Vertical -1", "speed AI 20", "wait 0.04", "state AI");
        Assert.Contains("wheel FR: motor 0, brake 15000", state);

        // Space gives the rear wheels a brake of 1000 and less sideways grip, 0.7; releasing it
        // restores 1.5.
        Assert.Contains("wheel BL: motor 0, brake 1000, steer 0, stiffness 0.7", game.Do("press Space", "wait 0.02", "state AI"));
        Assert.Contains("wheel BR: motor 0, brake 0, steer 0, stiffness 1.5", game.Do("release Space", "wait 0.02", "state AI"));
    }
}
