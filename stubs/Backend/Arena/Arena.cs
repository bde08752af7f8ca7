// Stand-in for the game's match server: TCP on arena.garmerel.com:80 (handshake, commands) and a UDP port for ticks.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace Backend;

public static class Arena
{
    public const string Host = "arena.garmerel.com";
    public const int TcpPort = 80;
    public const int UdpPort = 7777;

    internal static UdpClient Udp;
    /// <summary>Running rooms by their player's id, for the client's UdpInit (`FF id`).</summary>
    internal static readonly ConcurrentDictionary<int, Room> Rooms = new();
    static int lastPlayerId;

    public static void Start()
    {
        if (Udp != null)
            return;
        var address = IPAddress.Parse("127.0.0.2");
        try
        {
            address = Dns.GetHostAddresses(Host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? address;
        }
        catch (SocketException)
        {
        }

        var listener = new TcpListener(address, TcpPort);
        listener.Start();
        Udp = new UdpClient(new IPEndPoint(address, UdpPort));
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        new Thread(ReceiveUdp) { IsBackground = true }.Start();
    }

    /// <summary>Stops every running match at once, as when the game server goes away.</summary>
    public static void Stop()
    {
        foreach (var room in Rooms.Values)
            room.Stop();
    }

    static void ReceiveUdp()
    {
        while (true)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            byte[] data;
            try
            {
                data = Udp.Receive(ref from);
            }
            catch (SocketException)
            {
                continue;
            }

            if (data.Length == 2 && data[0] == 255 && Rooms.TryGetValue(data[1], out var room))
                room.UdpEndPoint = from;
        }
    }

    /// <summary>
    /// The first frame is the JSON connect (103) with the header i16 0x021D + i32 BE length; it is
    /// answered the same way. Every later frame, both ways, is a u16 LE length and a binary command.
    /// </summary>
    static void Serve(TcpClient client)
    {
        using var _ = client;
        client.NoDelay = true;
        var stream = client.GetStream();
        Room room = null;
        try
        {
            var header = ReadExactly(stream, 6);
            var json = Encoding.UTF8.GetString(ReadExactly(stream, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(2))));
            var request = JsonDocument.Parse(json).RootElement;
            if (!request.TryGetProperty("requestId", out var requestId) || requestId.GetInt32() != 103)
                return;

            var pid = request.TryGetProperty("pid", out var p) ? p.GetInt32() : 0;
            // The connect carries the lobby's pid; the name is the one the lobby holds for it.
            var nickname = Lobby.Nickname(pid);
            var uniqueId = request.TryGetProperty("uniqueId", out var u) ? u.GetInt32() : 0;
            var reply = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new
            {
                requestId = 103,
                uniqueId,
                response = new { udp = UdpPort },
                system = new { host = "arena", generation = 0, time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), pid = Environment.ProcessId }
            }));
            var frame = new byte[6 + reply.Length];
            BinaryPrimitives.WriteInt16BigEndian(frame, 0x21D);
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(2), reply.Length);
            reply.CopyTo(frame, 6);
            stream.Write(frame);

            room = new Room(stream, NextPlayerId(), pid.ToString(), string.IsNullOrEmpty(nickname) ? "Player" : nickname);
            Rooms[room.PlayerId] = room;
            room.Start();
            while (true)
            {
                var length = BinaryPrimitives.ReadUInt16LittleEndian(ReadExactly(stream, 2));
                room.OnCommand(ReadExactly(stream, length));
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException or ObjectDisposedException or JsonException)
        {
        }
        finally
        {
            if (room != null)
            {
                room.End(false);
                Rooms.TryRemove(new KeyValuePair<int, Room>(room.PlayerId, room));
            }
        }
    }

    /// <summary>Player ids are 7 bits; each running room's player gets one no other room uses, 1..100 (bots take 101 up).</summary>
    static int NextPlayerId()
    {
        lock (Rooms)
        {
            do
                lastPlayerId = lastPlayerId % 100 + 1;
            while (Rooms.ContainsKey(lastPlayerId));
            return lastPlayerId;
        }
    }

    static byte[] ReadExactly(NetworkStream stream, int count)
    {
        var buffer = new byte[count];
        stream.ReadExactly(buffer);
        return buffer;
    }
}
