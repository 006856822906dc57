using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Types the lines as a player would and returns all that they printed.
    public static string Do(this Session session, params string[] lines)
    {
        return string.Concat(lines.Select(l => session.Do(l)));
    }

    // A new game from the main menu: a button, then that many seconds of frames.
    public static Session From(string button, string seconds)
    {
        Session game = new Session();
        game.Do("click Buttons." + button, "wait " + seconds);
        return game;
    }

    // What the screen shows on a text.
    public static string Text(string screen, string name) { return Regex.Match(screen, name + ": \"([^\"]*)\"").Groups[1].Value; }
}
