// Stand-in for the game's canvas HTTP endpoint and lobby server.
namespace Backend;

public static class Lobby
{
    public static void Start()
    {
    }
}
