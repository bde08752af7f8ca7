// Stand-in for the servers' shared store: what a finished match reports to the lobby for `stats`.
using System.Collections.Concurrent;

namespace Backend;

public class MatchPlayerResult
{
    public string Pid;
    /// <summary>The player's id in the match (the client's ball id).</summary>
    public int Id;
    public string Nickname;
    public int Kills;
    public int Deaths;
    public int Meals;
    public int Score;
    public float GainedMass;
    public float MaxMass;
}

public static class MatchResults
{
    static readonly ConcurrentDictionary<string, List<MatchPlayerResult>> finished = new();

    /// <summary>The game server reports a finished match for the player `pid` (all players' figures).</summary>
    public static void Report(string pid, List<MatchPlayerResult> players) => finished[pid] = players;

    /// <summary>The lobby takes the last finished match of `pid` for its stats reply (null if none).</summary>
    public static List<MatchPlayerResult> Take(string pid) => finished.TryRemove(pid, out var r) ? r : null;
}
