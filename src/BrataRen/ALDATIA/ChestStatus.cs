namespace BrataRen.ALDATIA
{
    /// <summary>
    /// States a chest can report, including two where no unlock proceeds.
    /// </summary>
    public enum ChestStatus
    {
        UNLOCKING,
        READY_TO_UNLOCK,
        UNLOCKED,
        NO_CONNECTION,
        NO_CHEST_TO_UNLOCK
    }
}
