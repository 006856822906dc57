using System.Linq;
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
}
