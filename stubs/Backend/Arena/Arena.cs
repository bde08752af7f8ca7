// Stand-in for the game's match server.
namespace Backend;

public static class Arena
{
    public static void Start()
    {
    }
}
