using Game.Actors;
using Game.Entity;
using UnityEngine;
using Utils.Optimizations;

/// <summary>
/// Factory class to create appropriate behaviour for player
/// </summary>
public static class PlayerBehaviourFactory
{
    /// <summary>
    /// Creates a new instance of Game.Actors.IPlayerBehaviour.
    /// </summary>
    /// <returns>
    /// The behaviour for the given game mode, or null.
    /// </returns>
    /// <param name='gameMode'>
    /// Current game mode
    /// </param>
    public static IPlayerBehaviour Create(EGameMode gameMode)
    {
        // Stays null for any game mode other than Local and Multiplayer.
        IPlayerBehaviour behaviour = null;

        switch (gameMode)
        {
            case EGameMode.Local:
                behaviour = new LocalPlayerBehaviour();
                break;
            case EGameMode.Multiplayer:
                behaviour = new MultiPlayerBehaviour();
                break;
        }

        return behaviour;
    }
}
