namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Data/herounits holds exactly one hero of each type.
    /// </summary>
    public enum HeroType
    {
        Hotshot,
        Juggernaut,
        Kamikaze,
        Ninja,
        PoisonIvy,
        Stormcaller
    }
}
