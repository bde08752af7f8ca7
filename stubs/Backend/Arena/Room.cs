// Stand-in for the game server's match: one player, a few bots and meals, for the room lifetime.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Backend;

class Room
{
    static readonly System.Text.Json.Nodes.JsonNode Lib = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "lib.json")));
    /// <summary>The library's roomLifetime; ARENA_LIFETIME (seconds) shortens it for trying a match's end.</summary>
    readonly float LifetimeSeconds = float.TryParse(Environment.GetEnvironmentVariable("ARENA_LIFETIME"), out var s) ? s : (float)Lib["control"]["client"]["roomLifetime"];
    const int TickMs = 100;
    const int TicksPerSync = 10;
    const float Speed = 4f;
    const float HalfSize = 20f;
    const float StartMass = 1f;
    const float Scale = 1f;
    const int MealCount = 60;
    const float MealMass = 0.05f;
    const float MealRadius = 0.3f;
    const int BotCount = 5;
    const float BotJoinSeconds = 5f;
    /// <summary>Each ability's action and cooldown seconds at level 1 (library), by code.</summary>
    static readonly Dictionary<byte, (float action, float cooldown)> AbilityTimes =
        Lib["abilities"].AsArray()
            .ToDictionary(a => (byte)(int)a["code"], a => ((float)a["action"]["duration"]["value"], (float)a["cooldown"]["duration"]["value"]));
    const float ResurrectSeconds = 3f;
    /// <summary>Stage n+1 (an index into the library's stages[0].list; 0 is the client's welcome) at this many seconds left.</summary>
    static readonly float[] StageSecondsLeft = { 90f, 60f, 10f };

    // Server commands (the first byte), as LevelController.ExecuteCmd reads them.
    const byte Authorize = 0, AcceptJoining = 1, CreateMeal = 3, MealIsEaten = 4, UpdatePlayer = 5, SyncPlatforms = 7,
        TickPlatforms = 8, LeaveMatch = 10, PingUdp = 12, Ability = 15, BallDie = 16, BallResurrect = 17, Stage = 18;
    const byte Activation = 1, Finishing = 2, Ready = 3;

    class Ball
    {
        public int Id;
        public string Nickname;
        public uint Color;
        public float Mass, X, Y, Angle, SentX, SentY, SentZ;
        public double DeadUntil;
        public MatchPlayerResult Result;
        public float Radius => MathF.Cbrt(3f * Mass / (4f * MathF.PI)) * Scale;
    }

    class Meal
    {
        public ushort Id;
        public float X, Y;
    }

    readonly NetworkStream stream;
    readonly string pid;
    readonly Ball player;
    readonly List<Ball> balls = new();
    readonly List<Meal> meals = new();
    readonly List<(double time, byte code, byte state)> abilities = new();
    readonly Random random = new();
    readonly Stopwatch clock = new();
    ushort lastMealId;
    uint counter;
    int tick, stage;
    bool syncNow;
    volatile bool ended;

    public int PlayerId => player.Id;
    public IPEndPoint UdpEndPoint;

    public Room(NetworkStream stream, int playerId, string pid, string nickname)
    {
        this.stream = stream;
        this.pid = pid;
        player = NewBall(playerId, nickname, 0xFFFFFF);
        player.Result.Pid = pid;
        // The client's camera starts at yaw 0 and its turns are absolute, so the ball starts along it.
        player.Angle = 0;
        for (int i = 0; i < BotCount - 1; i++)
            NewBall(101 + i, "Bot " + (i + 1), (uint)random.Next(0x1000000));
        for (int i = 0; i < MealCount; i++)
            meals.Add(NewMeal());
    }

    /// <summary>Sends Authorize with the player, the bots but one (it joins later) and the meals, then ticks in the background.</summary>
    public void Start()
    {
        lock (this)
        {
            var w = Command(Authorize);
            WritePlayer(w, player);
            w.Write((sbyte)(balls.Count - 1));
            foreach (var ball in balls.Skip(1))
                WritePlayer(w, ball);
            w.Write((ushort)meals.Count);
            foreach (var meal in meals)
                WriteMeal(w, meal);
            Send(w);
            clock.Start();
        }

        new Thread(() =>
        {
            while (!ended)
            {
                Thread.Sleep(TickMs);
                lock (this)
                    if (!ended)
                        Step();
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>A client command: Turn (1, f32 angle), Drop (3), Ping (4), Use (5, u8 ability code).</summary>
    public void OnCommand(byte[] data)
    {
        lock (this)
        {
            if (ended || data.Length == 0)
                return;
            switch (data[0])
            {
                case 1 when data.Length >= 5:
                    player.Angle = BitConverter.ToSingle(data, 1);
                    break;
                case 3:
                    End(true);
                    break;
                case 4:
                    Send(Command(PingUdp));
                    break;
                case 5 when data.Length >= 2 && abilities.All(a => a.code != data[1]) && AbilityTimes.TryGetValue(data[1], out var t):
                    abilities.Add((Now + t.action, data[1], Finishing));
                    abilities.Add((Now + t.action + t.cooldown, data[1], Ready));
                    SendAbility(data[1], Activation);
                    break;
            }
        }
    }

    /// <summary>The server goes away: the match ends without LeaveMatch and the connection closes.</summary>
    public void Stop()
    {
        End(false);
        stream.Close();
    }

    /// <summary>Ends the match once: reports the figures for the lobby's stats, then sends LeaveMatch if asked.</summary>
    public void End(bool sendLeave)
    {
        lock (this)
        {
            if (ended)
                return;
            ended = true;
            MatchResults.Report(pid, balls.Select(b => b.Result).ToList());
            if (sendLeave)
            {
                Send(Command(LeaveMatch));
                // The client closes on LeaveMatch; close anyway if it does not.
                Task.Delay(5000).ContinueWith(_ => stream.Close());
            }
        }
    }

    double Now => clock.Elapsed.TotalSeconds;

    void Step()
    {
        tick++;
        var now = Now;
        if (now >= LifetimeSeconds)
        {
            End(true);
            return;
        }

        if (balls.Count < BotCount + 1 && now >= BotJoinSeconds)
        {
            var w = Command(AcceptJoining);
            WritePlayer(w, NewBall(100 + BotCount, "Bot " + BotCount, (uint)random.Next(0x1000000)));
            Send(w);
        }

        if (stage < StageSecondsLeft.Length && LifetimeSeconds - now <= StageSecondsLeft[stage])
        {
            var w = Command(Stage);
            w.Write((sbyte)++stage);
            Send(w);
        }

        foreach (var a in abilities.Where(a => a.time <= now).ToList())
        {
            abilities.Remove(a);
            SendAbility(a.code, a.state);
        }

        foreach (var ball in balls)
        {
            if (ball.DeadUntil > 0)
            {
                if (now < ball.DeadUntil)
                    continue;
                ball.DeadUntil = 0;
                ball.Mass = StartMass;
                (ball.X, ball.Y) = RandomPlace();
                SendState(ball);
                Send(One(BallResurrect, ball.Id));
                syncNow = true;
            }

            if (ball != player)
                Steer(ball);
            // Unity turns the client's angle a = -yaw into the forward (sin yaw, cos yaw) on its x and z (our x and y).
            ball.X = Math.Clamp(ball.X - MathF.Sin(ball.Angle) * Speed * TickMs / 1000f, -HalfSize, HalfSize);
            ball.Y = Math.Clamp(ball.Y + MathF.Cos(ball.Angle) * Speed * TickMs / 1000f, -HalfSize, HalfSize);
            Eat(ball, now);
        }

        if (tick % TicksPerSync == 0 || syncNow)
            SendSync(now);
        else
            SendTick();
    }

    void Steer(Ball bot)
    {
        var target = meals.MinBy(m => Distance(bot, m.X, m.Y));
        if (target != null)
            bot.Angle = MathF.Atan2(-(target.X - bot.X), target.Y - bot.Y);
    }

    void Eat(Ball ball, double now)
    {
        if (ball.DeadUntil > 0)
            return;
        foreach (var meal in meals.Where(m => Distance(ball, m.X, m.Y) < ball.Radius + MealRadius).ToList())
        {
            meals.Remove(meal);
            var w = Command(MealIsEaten);
            w.Write(meal.Id);
            w.Write((byte)ball.Id);
            Send(w);
            Grow(ball, MealMass);
            ball.Result.Meals++;
            ball.Result.Score++;
            var added = NewMeal();
            meals.Add(added);
            w = Command(CreateMeal);
            WriteMeal(w, added);
            Send(w);
        }

        foreach (var other in balls.Where(b => b != ball && b.DeadUntil == 0 && ball.Mass > b.Mass * 1.2f && Distance(ball, b.X, b.Y) < ball.Radius).ToList())
        {
            other.DeadUntil = now + ResurrectSeconds;
            other.Result.Deaths++;
            Send(One(BallDie, other.Id));
            Grow(ball, other.Mass);
            ball.Result.Kills++;
            ball.Result.Score += 10;
        }
    }

    void Grow(Ball ball, float mass)
    {
        ball.Mass += mass;
        ball.Result.GainedMass += mass;
        ball.Result.MaxMass = Math.Max(ball.Result.MaxMass, ball.Mass);
        SendState(ball);
    }

    void SendSync(double now)
    {
        syncNow = false;
        var w = Command(SyncPlatforms);
        w.Write(++counter);
        w.Write((uint)((LifetimeSeconds - now) * 1000));
        w.Write((byte)balls.Count);
        foreach (var ball in balls)
        {
            // The header's top bit is isGround; balls always roll on the ground.
            w.Write((byte)(ball.Id | 0x80));
            w.Write(ball.SentX = ball.X);
            w.Write(ball.SentY = ball.Y);
            w.Write(ball.SentZ = ball.Radius);
            w.Write((float)ball.Result.Score);
        }

        Send(w);
    }

    /// <summary>Each axis moves by sign(v)·(|v|/126)²·1.1 on the client; we keep what the client has added up.</summary>
    void SendTick()
    {
        var w = Command(TickPlatforms);
        w.Write(++counter);
        w.Write((byte)balls.Count);
        foreach (var ball in balls)
        {
            w.Write((byte)(ball.Id | 0x80));
            w.Write(Delta(ref ball.SentX, ball.X));
            w.Write(Delta(ref ball.SentY, ball.Y));
            w.Write(Delta(ref ball.SentZ, ball.Radius));
        }

        if (UdpEndPoint != null)
        {
            var data = ((MemoryStream)w.BaseStream).ToArray();
            Arena.Udp.Send(data, data.Length, UdpEndPoint);
        }
        else
            Send(w);
    }

    static sbyte Delta(ref float sent, float actual)
    {
        var d = actual - sent;
        var v = (sbyte)(Math.Sign(d) * Math.Min(127, (int)MathF.Round(126f * MathF.Sqrt(MathF.Abs(d) / 1.1f))));
        sent += MathF.Sign(v) * MathF.Pow(MathF.Abs(v) / 126f, 2) * 1.1f;
        return v;
    }

    void SendState(Ball ball)
    {
        var w = Command(UpdatePlayer);
        w.Write((sbyte)ball.Id);
        w.Write(ball.Mass);
        w.Write(ball.Radius);
        Send(w);
    }

    void SendAbility(byte code, byte state)
    {
        var w = Command(Ability);
        w.Write((sbyte)player.Id);
        w.Write((sbyte)code);
        w.Write((sbyte)state);
        Send(w);
    }

    Ball NewBall(int id, string nickname, uint color)
    {
        var (x, y) = RandomPlace();
        var ball = new Ball { Id = id, Nickname = nickname, Color = color, Mass = StartMass, X = x, Y = y, Angle = (float)(random.NextDouble() * 2 * Math.PI) };
        ball.Result = new MatchPlayerResult { Id = id, Nickname = nickname, MaxMass = StartMass };
        balls.Add(ball);
        return ball;
    }

    Meal NewMeal()
    {
        var (x, y) = RandomPlace();
        if (++lastMealId == 0)
            lastMealId = 1;
        return new Meal { Id = lastMealId, X = x, Y = y };
    }

    (float, float) RandomPlace() => ((float)(random.NextDouble() * 2 - 1) * HalfSize, (float)(random.NextDouble() * 2 - 1) * HalfSize);

    static float Distance(Ball ball, float x, float y) => MathF.Sqrt((ball.X - x) * (ball.X - x) + (ball.Y - y) * (ball.Y - y));

    /// <summary>GPPlayer: header (id), mass, radius, nickname, skin, colour, noob flag, position.</summary>
    static void WritePlayer(BinaryWriter w, Ball ball)
    {
        var nickname = System.Text.Encoding.UTF8.GetBytes(ball.Nickname);
        w.Write((byte)(ball.Id | 0x80));
        w.Write(ball.Mass);
        w.Write(ball.Radius);
        w.Write((ushort)nickname.Length);
        w.Write(nickname);
        w.Write((ushort)1);
        w.Write(ball.Color);
        w.Write((byte)0);
        w.Write(ball.X);
        w.Write(ball.Y);
        w.Write(ball.Radius);
    }

    /// <summary>GPMeal: id, mass, radius, type 0 (energy), position, not animated.</summary>
    static void WriteMeal(BinaryWriter w, Meal meal)
    {
        w.Write(meal.Id);
        w.Write(MealMass);
        w.Write(MealRadius);
        w.Write((byte)0);
        w.Write(meal.X);
        w.Write(meal.Y);
        w.Write(MealRadius);
        w.Write((byte)0);
    }

    static BinaryWriter Command(byte cmd)
    {
        var w = new BinaryWriter(new MemoryStream());
        w.Write(cmd);
        return w;
    }

    static BinaryWriter One(byte cmd, int id)
    {
        var w = Command(cmd);
        w.Write((sbyte)id);
        return w;
    }

    /// <summary>A TCP frame: u16 LE length, then the command.</summary>
    void Send(BinaryWriter w)
    {
        var data = ((MemoryStream)w.BaseStream).ToArray();
        var frame = new byte[data.Length + 2];
        BitConverter.TryWriteBytes(frame, (ushort)data.Length);
        data.CopyTo(frame, 2);
        try
        {
            stream.Write(frame);
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException)
        {
        }
    }
}
