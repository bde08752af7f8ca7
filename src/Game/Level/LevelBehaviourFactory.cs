namespace Game.Level
{
    /// <summary>
    /// Factory class to create the level behaviour for the game mode.
    /// </summary>
    public static class LevelBehaviourFactory
    {
        /// <summary>
        /// The behaviour for the given game mode, or null for any other mode.
        /// </summary>
        public static ILevelBehaviour Create(EGameMode gameMode)
        {
            ILevelBehaviour behaviour = null;

            switch (gameMode)
            {
                case EGameMode.Local:
                    behaviour = new LocalLevelBehaviour();
                    break;
                case EGameMode.Multiplayer:
                    behaviour = new MultiplayerLevelBehaviour();
                    break;
            }

            return behaviour;
        }
    }
}
