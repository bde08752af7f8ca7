// Stand-in for the game's servers (canvas HTTP endpoint, lobby, game server); see README.
Console.WriteLine("backend stand-in");
