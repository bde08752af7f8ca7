// Stand-in for the lobby's player store: one profile per platform id, in the shape of AuthorizeResponse.user.
using System.Text.Json.Serialization;

namespace Backend;

/// <summary>
/// Holds one player's lobby record: the JsonIgnore fields stay out of the serialized form, and the
/// rest serialize with their defaults, so a new profile starts with 500 credits, 50 hard currency,
/// skin 1 and three daily quests.
/// </summary>
public class Profile
{
    [JsonIgnore] public string PlatformId;
    [JsonIgnore] public int Pid;
    [JsonIgnore] public bool Authorized;
    /// <summary>The abilities the client got in its last authorize: chests drop fragments only of these.</summary>
    [JsonIgnore] public HashSet<string> Known = [];
    public bool ingame;
    public int sessionId;
    public Currency currency = new() { credits = 500, hard = 50 };
    public List<int> skins = [1];
    public float rating;
    public float xp;
    public Statistics statistics = new();
    public LastGame lastGame = new();
    public BattleChests battleChests = new();
    public AbilityList abilities = new();
    public Tutorial tutorial = new();
    public Settings settings = new();
    public KillChests killChests = new();
    /// <summary>The day's quests; the first is done already, so a new player has one to claim.</summary>
    public List<Quest> dailyQuests = [new("meals", 30, 30, 50), new("kills", 0, 3, 100), new("massOnce", 0, 2, 150)];
}

public class Currency { public int credits, hard; }
public class Statistics { public int games, damage, kills, deaths, maxdamage; public float maxmass; public int meals; public Boosts boosts = new(); }
public class Boosts { public int magnet, rock, fat, shield, stealth, total; }
public class LastGame { public int meals; public float maxmass, gainedmass; public int kills, deaths, score, rank; public float rating, xp; }
public class BattleChests { public double lastDay; public int step, resetCount; }
public class AbilityList { public List<UserAbility> list = []; }
public class UserAbility { public string name; public int level = 1, fragments, total; }
public class Tutorial { public bool justReg = true; public GameTutorial game = new(); public LobbyTutorial lobby = new(); }
public class GameTutorial { public bool isAdded = true, started, finished; public List<int> steps = []; }
public class LobbyTutorial { public List<int> steps = []; public bool started, finished; }
public class Settings { public int gesture = 1; public string nickname = "Player"; public string[] hand = ["", "", ""]; public Skin skin = new(); }
public class Skin { public int id = 1; public uint color = 0xFF3A3AFF; }
public class KillChests { public long dropStamp; public int counter, progress; }
public class Quest(string type, float current, float target, int drop)
{
    public string type = type;
    public QuestProgress data = new() { current = current, target = target, drop = drop };
}
public class QuestProgress { public float current, target; public int drop; }
