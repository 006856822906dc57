/*
 * Drives the main menu by clicking buttons and checks scene loads, the options panel, resolution
 * and volume saved in PlayerPrefs, the music player and the header image. Each test opens a fresh
 * Session in the menu and reads preferences back with the prefs command. Some tests set
 * PlayerPrefs or Time.timeScale directly to reach cases the buttons cannot.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BeginShowsLoadingAndLevelsLoadTheirScenes()
    {
        Session game = new Session();
        // The click leaves the menu in place for now: the header is hidden and the loading dots
        // are shown.
        string screen = game.Do("click Buttons.playGame", "show");
        // The load waits for the end of the frame.
        Assert.StartsWith("scene MainMenu", screen);
        Assert.DoesNotContain("header", screen);
        Assert.Contains("  loading\n  dot1\n", screen);
        Assert.Equal("scene MainScene\n", game.Do("wait 0.02"));

        // Buttons Level1 to Level7 map in order to these scene names; each round reloads the menu
        // first.
        string[] levels = { "Rabbit", "Bomb", "Drift", "FAcA_2", "Frisbee", "AITalk", "BusDriver" };
        for (int i = 0; i < levels.Length; i++)
        {
            game.Do("load MainMenu");
            Assert.Equal("scene " + levels[i] + "\n", game.Do("click Buttons.Level" + (i + 1), "wait 0.02"));
        }
    }

    [Fact]
    public void OptionsSwapsTheButtonsForTheOptionsLabel()
    {
        Session game = new Session();
        // Options hides every object whose name contains Button; OptionsBack restores the three
        // main buttons in order.
        string screen = game.Do("click Buttons.Options", "show");
        Assert.DoesNotContain("Button", screen);
        Assert.Contains("optionsLabel", screen);
        screen = game.Do("click Buttons.OptionsBack", "show");
        Assert.Contains("BeginButton\n  OptionsButton\n  QuitButton", screen);
        Assert.DoesNotContain("optionsLabel", screen);
    }

    [Fact]
    public void SavedResolutionIsAppliedWhenTheMenuLoads()
    {
        Session game = new Session();
        // Choosing 1366x768 full screen and saving stores F = 1 together with the height and
        // width.
        Assert.Equal("F = 1\nheight = 768\nwidth = 1366\n", game.Do("click Buttons.SetRes1366768F", "click Buttons.Save", "prefs"));
        // An unsaved choice changes the screen at once, but reloading the menu applies the saved
        // one.
        Assert.Contains("screen 800x600 windowed", game.Do("click Buttons.SetRes800600W", "show"));
        Assert.Contains("screen 1366x768 full screen", game.Do("load MainMenu", "show"));
    }

    [Fact]
    public void SavedFullScreenValueSelectsTheMode()
    {
        Session game = new Session();
        // The save comes before 1920x1080 is picked, so the reload brings back 800x600 windowed.
        game.Do("click Buttons.SetRes800600W", "click Buttons.Save", "click Buttons.SetRes19201080F");
        Assert.Contains("screen 800x600 windowed", game.Do("load MainMenu", "show"));
        // Any other value leaves the screen as it is.
        PlayerPrefs.SetInt("F", 3);
        // With F at 3 the saved 800x600 is not applied either; the screen keeps the size and mode
        // just picked.
        Assert.Contains("screen 1920x1080 full screen", game.Do("click Buttons.SetRes19201080F", "load MainMenu", "show"));
    }

    [Fact]
    public void ResetDeletesEverySavedValue()
    {
        Session game = new Session();
        PlayerPrefs.SetInt("Level1", 1);
        // Save and the music slider add keys beside Level1; ResetEvrthg removes all of them.
        Assert.NotEqual("", game.Do("click Buttons.Save", "slide musicSlider 0.5", "prefs"));
        Assert.Equal("", game.Do("click Buttons.ResetEvrthg", "prefs"));
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Exit makes the session print that the game has quit.
        Assert.Contains("the game has quit", new Session().Do("click Buttons.Exit"));
    }

    [Fact]
    public void VolumeIsSavedAndRestoredAndMTogglesTheMusic()
    {
        Session game = new Session();
        // A slider value of 0.1 shows as -20 on each mixer parameter, which is 20 × log10(0.1).
        game.Do("click Buttons.Options", "slide masterSlider 0.1", "slide fxSlider 0.1", "slide musicSlider 0.1", "slide engineSlider 0.1");
        Assert.Contains("masterSlider: 0.1\n  fxSlider: 0.1\n  musicSlider: 0.1\n  engineSlider: 0.1", game.Do("show"));
        Assert.Contains("mixer MasterVolume -20, FxVolume -20, MusicVolume -20, EngineVolume -20", game.Do("state Control"));
        // Each slider saves its value under its own key.
        Assert.Equal("engineValue = 0.1\nfxValue = 0.1\nmasterValue = 0.1\nmusicValue = 0.1\n", game.Do("prefs"));
        // Reloading and reopening Options restores the sliders and the mixer from those keys.
        game.Do("load MainMenu", "click Buttons.Options");
        Assert.Contains("masterSlider: 0.1\n  fxSlider: 0.1\n  musicSlider: 0.1\n  engineSlider: 0.1", game.Do("show"));
        Assert.Contains("mixer MasterVolume -20, FxVolume -20, MusicVolume -20, EngineVolume -20", game.Do("state Control"));

        // Held, M toggles once every half second at most; switched off, the music stops.
        game.Do("wait 0.6", "press M", "wait 0.02");
        Assert.Contains("inactive\n  enabled: AudioSource, MusicPlayer\n  audio pitch 1, silent", game.Do("state music"));
        // Still held at 0.42 s it has not toggled again; by 0.62 s it is back on, so toggles are
        // at least 0.5 s apart.
        Assert.Contains("inactive", game.Do("wait 0.4", "state music"));
        Assert.DoesNotContain("inactive", game.Do("wait 0.2", "state music"));

        game.Do("release M");
        // GoToMainMenu resets a frozen time scale to 1, and one frame later the options label is
        // gone.
        Time.timeScale = 0;
        Assert.Contains("time scale 1", game.Do("click Control.GoToMainMenu", "show"));
        Assert.DoesNotContain("optionsLabel", game.Do("wait 0.02", "show"));
    }

    [Fact]
    public void MusicPlaysRandomClipsAndOneMusicObjectLasts()
    {
        Session game = new Session();
        // Within a frame track1 or track2 is announced, and the text clears by about 3 s.
        Assert.Matches("nowPlaying: \"Now Playing: track[12]\"", game.Do("wait 0.02", "show"));
        Assert.Contains("nowPlaying: \"\"", game.Do("wait 3", "show"));
        Assert.Contains("audio pitch 1, playing", game.Do("wait 26", "state music"));
        // The next clip starts once the first (30 s or 40 s) has ended.
        int waited = 0;
        // waited counts the seconds that pass with no new announcement, so the range 1 to 11 means
        // it appears 31 to 41 s after the start.
        while (!game.Do("wait 1", "show").Contains("Now Playing: track") && waited < 12) { waited++; }
        Assert.InRange(waited, 1, 11);

        // After going to MainScene and back, only one music object is left, so nowPlaying shows
        // once.
        game.Do("load MainScene", "load MainMenu");
        Assert.Single(Regex.Matches(game.Do("show"), "nowPlaying"));
    }

    [Fact]
    public void OverlayImageJittersTwoLeftThenTwoRight()
    {
        Session game = new Session();
        // The header image moves to x -2 in the first frame and back to 0 in the next.
        Assert.Contains("headerImage at (-2, 0, 0)", game.Do("wait 0.02", "state headerImage"));
        Assert.Contains("headerImage at (0, 0, 0)", game.Do("wait 0.02", "state headerImage"));
    }
}
