namespace BrataRen.ALDATIA
{
    /// <summary>
    /// The match state machine, in the order a turn runs through it.
    /// </summary>
    public enum GameStatus
    {
        ENEMIES_SPAWNING,
        ENEMIES_ADVANCING,
        ENEMIES_ATTACKING,
        ENEMIES_ATTACK_OVER,
        WAITING_INPUT,
        PLAYER_START_ATTACK,
        PLAYER_ATTACKING,
        PLAYER_ATTACK_OVER,
        POWERUP,
        PAUSED,
        TUTORIAL,
        STAGE_ENDED
    }
}
