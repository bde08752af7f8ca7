// Stand-in for the game's canvas HTTP endpoint and lobby server.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace Backend;

public static class Lobby
{
    public const string CanvasUrl = "http://127.0.0.1:8080/";
    public const int Port = 80;
    const string Host = "127.0.0.1";

    static readonly JsonSerializerOptions fields = new() { IncludeFields = true };
    static readonly Dictionary<string, Profile> players = new();
    static readonly object sync = new();
    static readonly Random random = new();
    static JsonObject lib, locales;
    static int lastPid;

    class Refused(string message) : Exception(message);

    class Session(NetworkStream stream)
    {
        public Profile Player;

        public void Send(JsonObject message)
        {
            message["system"] = new JsonObject { ["host"] = Host, ["generation"] = 1, ["time"] = Now, ["pid"] = Player?.Pid ?? 0 };
            var payload = Encoding.UTF8.GetBytes(message.ToJsonString());
            var frame = new byte[6 + payload.Length];
            frame[0] = 0x02; frame[1] = 0x1D;
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(2), payload.Length);
            payload.CopyTo(frame, 6);
            lock (this) stream.Write(frame);
        }
    }

    /// <summary>Loads the library data and starts the canvas endpoint and the lobby listener on background threads (once).</summary>
    public static void Start()
    {
        if (lib != null) return;
        var data = Path.Combine(AppContext.BaseDirectory, "Data");
        lib = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "lib.json"))).AsObject();
        locales = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "locale.json"))).AsObject();

        var http = new HttpListener();
        http.Prefixes.Add(CanvasUrl);
        http.Start();
        Background(() => { while (true) { var context = http.GetContext(); Background(() => Canvas(context)); } });

        var tcp = new TcpListener(IPAddress.Loopback, Port);
        tcp.Start();
        Background(() => { while (true) { var client = tcp.AcceptTcpClient(); Background(() => Serve(client)); } });
    }

    /// <summary>Runs on a background thread; a dropped connection ends only that thread.</summary>
    static void Background(Action run) => new Thread(() =>
    {
        try { run(); }
        catch (Exception e) when (e is IOException or ObjectDisposedException or SocketException or HttpListenerException or JsonException or InvalidOperationException) { }
    }) { IsBackground = true }.Start();

    static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    static void Canvas(HttpListenerContext context)
    {
        var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
        if (body.TrimStart().StartsWith('{'))
            foreach (var (key, value) in JsonNode.Parse(body).AsObject()) query[key] = value?.ToString();
        else
            query.Add(HttpUtility.ParseQueryString(body));

        string reply;
        lock (sync)
            reply = query["method"] == "canvas" ? CanvasReply(query["viewer_id"]).ToJsonString() : null;
        context.Response.StatusCode = reply == null ? 404 : 200;
        context.Response.ContentType = "application/json";
        var bytes = Encoding.UTF8.GetBytes(reply ?? "{\"error\":{\"type\":\"method\",\"message\":\"unknown method\"}}");
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static JsonObject CanvasReply(string viewerId)
    {
        var p = Player(viewerId == "unknown" ? null : viewerId);
        return new JsonObject { ["_game"] = new JsonObject { ["game"] = new JsonObject {
            ["authvars"] = new JsonObject { ["platformId"] = p.PlatformId, ["locale"] = "en", ["isFakeUser"] = false },
            ["apiUrl"] = Host, ["staticUrl"] = CanvasUrl, ["project"] = "balls", ["pid"] = p.Pid } } };
    }

    /// <summary>The game server's view of a player: the nickname of the profile with this pid (null if none).</summary>
    public static string Nickname(int pid)
    {
        lock (sync)
            return players.Values.FirstOrDefault(x => x.Pid == pid)?.settings.nickname;
    }

    static Profile Player(string platformId)
    {
        if (!string.IsNullOrEmpty(platformId) && players.TryGetValue(platformId, out var known))
            return known;
        var p = new Profile { PlatformId = string.IsNullOrEmpty(platformId) ? Guid.NewGuid().ToString("N") : platformId, Pid = ++lastPid };
        p.battleChests.lastDay = Now;
        // An id the client already holds was given out before this lobby started: no new registration.
        p.tutorial.justReg = string.IsNullOrEmpty(platformId);
        GiveStartAbilities(p);
        return players[p.PlatformId] = p;
    }

    /// <summary>The abilities of rank 1; the tutorial's are had already, the one it upgrades with the fragments for it.</summary>
    static void GiveStartAbilities(Profile p)
    {
        var tutorial = lib["control"]["client"]["tutorial"]["abilities"];
        var had = tutorial["hand"].AsArray().Select(n => (string)n).Append((string)tutorial["upgrade"]).ToList();
        p.abilities.list = [];
        UnlockAbilities(p, 1);
        foreach (var a in p.abilities.list.Where(a => had.Contains(a.name)))
        {
            a.fragments = a.name == (string)tutorial["upgrade"] ? (int)RarityLevels(a.name)[0]["fragments"] : 0;
            a.total = Math.Max(1, a.fragments);
        }
    }

    static void UnlockAbilities(Profile p, int rank) =>
        p.abilities.list.AddRange(Lib("abilities").Where(a => (int)a["rank"] <= rank && !p.abilities.list.Exists(u => u.name == (string)a["name"]))
            .Select(a => new UserAbility { name = (string)a["name"] }));

    static void Serve(TcpClient client)
    {
        Console.WriteLine($"lobby: connection from {client.Client.RemoteEndPoint}");
        var stream = client.GetStream();
        var session = new Session(stream);
        var head = new byte[6];
        try
        {
            using (client)
                while (ReadFully(stream, head))
                {
                    var length = BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(2));
                    var payload = new byte[Math.Clamp(length, 0, 1 << 20)];
                    if (length != payload.Length || !ReadFully(stream, payload)) break;
                    Handle(session, JsonNode.Parse(payload).AsObject());
                }
        }
        finally
        {
            // A player whose client is gone is no longer in a match it could come back to.
            lock (sync)
                if (session.Player != null) session.Player.ingame = false;
        }
    }

    static bool ReadFully(Stream stream, byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
        return true;
    }

    static void Handle(Session session, JsonObject request)
    {
        var api = (string)request["api"];
        var requestId = (int?)request["requestId"] ?? 0;
        var uniqueId = request.ContainsKey("uniqueId") ? (int)request["uniqueId"] : -1;
        var reply = new JsonObject { ["requestId"] = requestId, ["uniqueId"] = uniqueId };
        var drops = new List<JsonObject>();
        lock (sync)
        {
            var platformId = (string)request["authvars"]?["platformId"] ?? (string)request["platformId"];
            var p = session.Player = string.IsNullOrEmpty(platformId) && session.Player != null ? session.Player : Player(platformId);
            try { reply["response"] = Answer(api, request, p, drops); }
            catch (Exception e) when (e is Refused or InvalidOperationException or NullReferenceException or FormatException or ArgumentException)
            {
                reply["error"] = new JsonObject { ["type"] = e is Refused ? "refused" : "request", ["message"] = e is Refused ? e.Message : "malformed request", ["stack"] = new JsonArray() };
            }
        }
        foreach (var drop in drops)
            session.Send(Event("drop", uniqueId, drop));
        session.Send(reply);
        if (api == "join" && !reply.ContainsKey("error"))
            Background(() => Matchmake(session, uniqueId));
    }

    static JsonObject Event(string name, int uniqueId, JsonNode response) =>
        new() { ["event"] = name, ["requestId"] = 0, ["uniqueId"] = uniqueId, ["response"] = response };

    /// <summary>Counts the other players up to the pool size, then sends the player to the arena.</summary>
    static void Matchmake(Session session, int uniqueId)
    {
        var pool = (int)lib["control"]["client"]["poolPlayers"];
        for (var size = 2; size <= pool; size++)
        {
            Thread.Sleep(150);
            session.Send(Event("enemyJoin", uniqueId, new JsonObject { ["id"] = size, ["size"] = size }));
        }
        session.Send(Event("join", uniqueId, JsonValue.Create($"arena/{session.Player.Pid}")));
    }

    static JsonNode Answer(string api, JsonObject r, Profile p, List<JsonObject> drops)
    {
        switch (api)
        {
            case "register": return new JsonObject { ["platformId"] = p.PlatformId };
            case "canvas": return CanvasReply(p.PlatformId);
            case "authorize":
                if (p.Authorized) p.tutorial.justReg = false;
                p.Authorized = true;
                p.Known = p.abilities.list.Select(a => a.name).ToHashSet();
                return new JsonObject { ["user"] = Node(p) };
            case "lib": return Library((string)r["authvars"]?["locale"]);
            case "session": return new JsonObject { ["sessionId"] = ++p.sessionId };
            case "join": p.ingame = true; return new JsonObject();
            case "touch": case "ad": return new JsonObject();
            case "stats": return Stats(p, drops);
            case "market.buy": return MarketBuy(p, (int)r["marketId"]);
            case "billing.callback": throw new Refused("purchase not verified");
            case "ability.upgrade": return Upgrade(p, (string)r["name"]);
            case "chest.reset": return ResetDaily(p);
            case "dailyQuests.complete":
                var quest = p.dailyQuests.Find(q => q.data.current >= q.data.target) ?? throw new Refused("no completed quest");
                p.dailyQuests.Remove(quest);
                p.currency.credits += quest.data.drop;
                return new JsonObject();
            case "top":
                return new JsonObject { ["top"] = new JsonArray(players.Values.OrderByDescending(x => x.rating).Take(100).Select(x => (JsonNode)new JsonObject {
                    ["platform_id"] = x.PlatformId, ["nickname"] = x.settings.nickname, ["rating"] = x.rating, ["maxmass"] = x.statistics.maxmass }).ToArray()) };
            case "tutorial.step":
            case "tutorial.done":
                var stage = (string)r["stage"];
                if (stage == "game") { p.tutorial.game.started = true; p.tutorial.game.finished |= api == "tutorial.done"; if (api == "tutorial.step") p.tutorial.game.steps.Add((int)r["step"]); }
                else if (stage == "lobby") { p.tutorial.lobby.started = true; p.tutorial.lobby.finished |= api == "tutorial.done"; if (api == "tutorial.step") p.tutorial.lobby.steps.Add((int)r["step"]); }
                else throw new Refused("unknown tutorial stage");
                // Both tutorials done: the player is no longer just registered.
                if (p.tutorial.game.finished && p.tutorial.lobby.finished) p.tutorial.justReg = false;
                return new JsonObject { ["tutorial"] = Node(p.tutorial) };
            case "settings.setNickname":
                var nickname = ((string)r["nickname"])?.Trim();
                if (string.IsNullOrEmpty(nickname)) throw new Refused("empty nickname");
                p.settings.nickname = nickname;
                return new JsonObject();
            case "settings.setSkin":
                var skin = (int)r["id"];
                if (!Lib("skin").Any(s => (int)s["id"] == skin)) throw new Refused("unknown skin");
                p.settings.skin = new Skin { id = skin, color = (uint)r["color"] };
                if (!p.skins.Contains(skin)) p.skins.Add(skin);
                return new JsonObject();
            case "settings.setGesture": p.settings.gesture = (int)r["id"]; return new JsonObject();
            case "settings.setAbilities":
                var hand = r["hand"].AsArray().Select(n => (string)n ?? "").ToArray();
                var lent = lib["control"]["client"]["tutorial"]["abilities"]["hand"].AsArray().Select(n => (string)n);
                if (hand.Any(h => h != "" && !p.abilities.list.Exists(a => a.name == h) && !lent.Contains(h))) throw new Refused("unknown ability");
                p.settings.hand = [.. hand, .. Enumerable.Repeat("", Math.Max(0, 3 - hand.Length))];
                return new JsonObject();
            case "ability.add":
                var added = Own(p, (string)r["name"]);
                added.fragments += (int)r["count"];
                added.total += (int)r["count"];
                return new JsonObject();
            case "hack.abilities": p.abilities.list.ForEach(a => { a.fragments += (int)r["count"]; a.total += (int)r["count"]; }); return new JsonObject();
            case "ability.clear": GiveStartAbilities(p); return new JsonObject();
            case "hack.xp": p.xp = (int)r["value"]; return new JsonObject();
            case "hack.currency":
                if ((string)r["type"] == "hard") p.currency.hard += (int)r["value"]; else p.currency.credits += (int)r["value"];
                return new JsonObject { ["currency"] = new JsonObject {
                    ["credits"] = new JsonObject { ["real"] = p.currency.credits, ["gift"] = 0 },
                    ["hard"] = new JsonObject { ["real"] = p.currency.hard, ["gift"] = 0 } } };
            default: throw new Refused("unknown api");
        }
    }

    static JsonNode Node(object value) => JsonSerializer.SerializeToNode(value, value.GetType(), fields);

    static JsonArray Lib(string section) => lib[section].AsArray();

    static JsonNode Ability(string name) => Lib("abilities").FirstOrDefault(a => (string)a["name"] == name);

    static JsonArray RarityLevels(string ability) =>
        Lib("rarity").First(r => (int)r["id"] == (int)Ability(ability)["rarity"])["levels"].AsArray();

    static UserAbility Own(Profile p, string name) => p.abilities.list.Find(a => a.name == name) ?? throw new Refused("unknown ability");

    /// <summary>The library in the requested locale: every {"en":..,"ru":..} text becomes one string, plus the locale strings.</summary>
    static JsonObject Library(string locale)
    {
        locale = locale?.Length >= 2 && locales.ContainsKey(locale[..2].ToLowerInvariant()) ? locale[..2].ToLowerInvariant() : "en";
        var result = Localize(lib, locale).AsObject();
        result["locale"] = locales[locale].DeepClone();
        return result;
    }

    static JsonNode Localize(JsonNode node, string locale) => node switch
    {
        JsonObject o when o.ContainsKey("en") && o.All(kv => kv.Key.Length == 2) => JsonValue.Create((string)(o[locale] ?? o["en"])),
        JsonObject o => new JsonObject(o.Select(kv => KeyValuePair.Create(kv.Key, Localize(kv.Value, locale)))),
        JsonArray a => new JsonArray(a.Select(n => Localize(n, locale)).ToArray()),
        _ => node?.DeepClone(),
    };

    static int Rank(Profile p) => Math.Max(1, Lib("rank").TakeWhile(r => p.rating >= (int)r["at"]).Count());

    static JsonNode Chest(Profile p, int type)
    {
        var ofType = Lib("chest").Where(c => (int)c["type"] == type).ToList();
        if (ofType.Count == 0) throw new Refused("unknown chest");
        return ofType.LastOrDefault(c => (int)c["rank"] <= Rank(p)) ?? ofType[0];
    }

    static int Heaviest(JsonNode chests) => (int)chests.AsArray().MaxBy(c => (int)c["weight"])["chest"];

    /// <summary>Opens a chest for the player: fragments of one ability per rarity (of those the client knows) and credits, added to the profile.</summary>
    static JsonObject Open(Profile p, JsonNode chest)
    {
        var content = new JsonArray();
        foreach (var drop in chest["drop"].AsArray())
        {
            var data = drop["data"];
            if ((int)drop["id"] == 6)
            {
                var got = new Dictionary<UserAbility, int>();
                var known = p.abilities.list.Where(a => p.Known.Contains(a.name)).ToList();
                foreach (var item in data["items"].AsArray().Where(i => (int)i["count"] > 0 && known.Count > 0))
                {
                    var ofRarity = known.Where(a => (int)Ability(a.name)["rarity"] == (int)item["rarity"]).ToList();
                    var a = (ofRarity.Count > 0 ? ofRarity : known)[random.Next(ofRarity.Count > 0 ? ofRarity.Count : known.Count)];
                    got[a] = got.GetValueOrDefault(a) + (int)item["count"];
                }
                foreach (var (a, count) in got) { a.fragments += count; a.total += count; }
                content.Add(new JsonObject { ["name"] = "fragments", ["items"] = new JsonArray(got.Select(g => (JsonNode)new JsonObject { ["name"] = g.Key.name, ["count"] = g.Value }).ToArray()) });
            }
            else if ((int)drop["id"] == 2)
            {
                var amount = random.Next((int)data["min"], (int)data["max"] + 1);
                p.currency.credits += amount;
                content.Add(new JsonObject { ["name"] = "credits", ["type"] = "credits", ["amount"] = amount });
            }
        }
        return new JsonObject { ["name"] = "chest", ["content"] = content };
    }

    static JsonObject ChestDrop(Profile p, string name, JsonNode chest) =>
        new() { ["name"] = name, ["drop"] = new JsonArray(Open(p, chest)), ["options"] = new JsonObject { ["id"] = (int)chest["id"] } };

    static JsonNode MarketBuy(Profile p, int marketId)
    {
        var item = Lib("market").FirstOrDefault(m => (int)m["id"] == marketId) ?? throw new Refused("unknown item");
        if ((int)item["section"] == 3) throw new Refused("bank packs are sold through billing");
        var prices = item["price"]["value"].AsArray();
        var price = prices[(string)item["price"]["type"] == "ranked" ? Math.Min(Rank(p), prices.Count) - 1 : 0]["price"][0];
        var amount = (int)price["data"]["amount"];
        var hard = (int)price["_id"] == 2;
        if ((hard ? p.currency.hard : p.currency.credits) < amount) throw new Refused("not enough currency");
        var drop = item["drop"][0];
        var got = (int?)drop["data"]["amount"] ?? 0;
        var chest = (int)drop["id"] == 1 ? Chest(p, (int)drop["data"]["chest"]) : null;
        if (hard) p.currency.hard -= amount; else p.currency.credits -= amount;

        switch ((int)drop["id"])
        {
            case 1: return new JsonObject { ["drop"] = new JsonArray(Open(p, chest)) };
            case 2: p.currency.credits += got; return new JsonObject { ["drop"] = new JsonArray(new JsonObject { ["name"] = "credits", ["amount"] = got }) };
            default: p.currency.hard += got; return new JsonObject { ["drop"] = new JsonArray(new JsonObject { ["name"] = "hard", ["amount"] = got }) };
        }
    }

    static JsonNode Upgrade(Profile p, string name)
    {
        var a = Ability(name) == null ? throw new Refused("unknown ability") : Own(p, name);
        var levels = RarityLevels(name);
        if (a.level > levels.Count) throw new Refused("max level");
        var cost = levels[a.level - 1];
        if (a.fragments < (int)cost["fragments"] || p.currency.credits < (int)cost["credits"]) throw new Refused("not enough fragments or credits");
        a.fragments -= (int)cost["fragments"];
        p.currency.credits -= (int)cost["credits"];
        a.level++;
        return new JsonObject { ["ability"] = Node(a) };
    }

    /// <summary>The daily chests start over 24 hours after their day began.</summary>
    static void NewDay(Profile p)
    {
        if (Now - p.battleChests.lastDay >= TimeSpan.FromDays(1).TotalMilliseconds)
            p.battleChests = new BattleChests { lastDay = Now };
    }

    static JsonNode ResetDaily(Profile p)
    {
        NewDay(p);
        var chest = lib["control"]["client"]["chest"];
        if (p.battleChests.resetCount >= (int)chest["resetCount"]) throw new Refused("no resets left");
        var prices = chest["resetPrice"].AsArray();
        var cost = (int)prices[Math.Min(Rank(p), prices.Count) - 1] * (100 + (int)chest["resetMultiplier"] * p.battleChests.resetCount) / 100;
        if (p.currency.hard < cost) throw new Refused("not enough currency");
        p.currency.hard -= cost;
        p.battleChests.resetCount++;
        p.battleChests.step = 0;
        return new JsonObject { ["battleChests"] = Node(p.battleChests) };
    }

    static int Level(float xp) => Lib("level").Count(l => xp >= (int)l["xp"]);

    static int MatchRating(int place, int kills) => 10 - 5 * (place - 1) + 2 * kills;

    /// <summary>The finished match from the game server: figures, gains, lifetime stats and the drops earned (added to `drops`).</summary>
    static JsonNode Stats(Profile p, List<JsonObject> drops)
    {
        var pid = p.Pid.ToString();
        var results = MatchResults.Take(pid);
        // No finished match to report (the statistics screen asks): the lifetime figures as they are.
        if (results == null)
            return new JsonObject { ["stats"] = Node(p.statistics), ["lastGame"] = Node(p.lastGame), ["battleChests"] = Node(p.battleChests) };
        var all = results.OrderByDescending(r => r.Score).ToList();
        var me = all.Find(r => r.Pid == pid) ?? new MatchPlayerResult { Pid = pid, Nickname = p.settings.nickname };
        var place = all.IndexOf(me) + 1;
        if (place == 0) place = all.Count + 1;

        var rating = Math.Max(-p.rating, MatchRating(place, me.Kills));
        var xp = 10 + 5 * me.Kills + me.Meals / 10;
        p.lastGame = new LastGame { meals = me.Meals, maxmass = me.MaxMass, gainedmass = me.GainedMass, kills = me.Kills, deaths = me.Deaths, score = me.Score, rank = place, rating = rating, xp = xp };
        var s = p.statistics;
        s.games++; s.kills += me.Kills; s.deaths += me.Deaths; s.meals += me.Meals; s.maxmass = Math.Max(s.maxmass, me.MaxMass);
        p.ingame = false;
        // Quests: meals and kills add up, the mass quest keeps the best game.
        foreach (var q in p.dailyQuests)
            q.data.current = Math.Min(q.data.target, q.type == "massOnce" ? Math.Max(q.data.current, me.MaxMass)
                : q.data.current + (q.type == "meals" ? me.Meals : q.type == "kills" ? me.Kills : 0));

        NewDay(p);
        if (p.battleChests.step < 5)
        {
            var daily = Lib("battleChest").FirstOrDefault(b => (int)b["number"] == p.battleChests.step + 1);
            if (daily != null)
            {
                drops.Add(ChestDrop(p, "game", Chest(p, Heaviest(daily["chests"]))));
                p.battleChests.step++;
            }
        }

        var levelBefore = Level(p.xp);
        p.rating += rating;
        p.xp += xp;
        UnlockAbilities(p, Rank(p));
        if (Level(p.xp) > levelBefore)
        {
            var chestId = (int)Lib("level")[Level(p.xp) - 1]["drop"][0]["id"];
            drops.Add(ChestDrop(p, "level", Lib("chest").First(c => (int)c["id"] == chestId)));
        }

        var killChest = Lib("killChest")[0];
        var kc = p.killChests;
        kc.progress = Math.Min((int)killChest["countKills"], kc.progress + me.Kills);
        if (kc.progress >= (int)killChest["countKills"] && Now - kc.dropStamp >= TimeSpan.FromMinutes((int)killChest["cooldown"]).TotalMilliseconds)
        {
            drops.Add(ChestDrop(p, "kill", Chest(p, Heaviest(killChest["chests"]))));
            kc.progress = 0;
            kc.counter++;
            kc.dropStamp = Now;
        }

        return new JsonObject
        {
            ["stats"] = Node(p.statistics),
            ["lastGame"] = Node(p.lastGame),
            ["lastGameExtend"] = new JsonArray(all.Select((r, i) => (JsonNode)new JsonObject {
                ["id"] = r.Id, ["nickname"] = r.Nickname, ["kills"] = r.Kills, ["deaths"] = r.Deaths, ["gainedmass"] = r.GainedMass,
                ["score"] = r.Score, ["rating"] = MatchRating(i + 1, r.Kills) }).ToArray()),
            ["battleChests"] = Node(p.battleChests),
            ["userData"] = new JsonObject { ["killChests"] = Node(p.killChests) },
        };
    }
}
