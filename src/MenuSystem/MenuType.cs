namespace MenuSystem
{
    /// <summary>
    /// One value for each menu; MenuManager keeps one menu per value.
    /// </summary>
    public enum MenuType
    {
        Entrance,
        Main,
        Settings,
        Credits,
        InGame,
        Pause,
        Store,
        InGamePurchaseErrorSuccess,
        StageCompleted,
        StagePassed,
        StageFailed,
        StageFailedChestGained,
        TryAgain,
        ChestPopUp,
        ChestOpenPopUp,
        Generic,
        HeroInfo,
        MagicWell,
        MagicWellLock,
        Barracks,
        Wall
    }
}
