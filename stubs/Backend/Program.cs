// Stand-in for the game's servers: the canvas HTTP endpoint and the lobby (Lobby/), the game server (Arena/).
Backend.Lobby.Start();
Backend.Arena.Start();
Thread.Sleep(Timeout.Infinite);
