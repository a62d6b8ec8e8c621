/// <summary>
/// Assigns each component of the Game pool a fixed integer index, and keeps two parallel arrays
/// that give the display name and CLR type for each index. The constants run from 0 to 41 with no
/// gaps. TotalComponents equals both the number of constants and the length of each array. Nothing
/// links the three lists except position, so entry i in componentNames and componentTypes describes
/// the component whose constant is i. Adding or removing a component means editing all three lists
/// at the same position, then renumbering every later constant and TotalComponents.
/// </summary>
public static class GameComponentIds {

    /// <summary>
    /// Indexes follow the alphabetical order of the component names, so inserting a new name in the
    /// middle shifts every constant after it by one.
    /// </summary>
    public const int BacksideHeroUnit = 0;
    public const int BringDownBalls = 1;
    public const int Chest = 2;
    public const int ChestDropped = 3;
    public const int Color = 4;
    public const int Commander = 5;
    public const int Damage = 6;
    public const int Dead = 7;
    public const int Enemy = 8;
    public const int EnemyHealthBarColor = 9;
    public const int EnemyVisual = 10;
    public const int FastForward = 11;
    public const int Force = 12;
    public const int FrontlineHeroUnit = 13;
    public const int GameData = 14;
    public const int GameStatus = 15;
    public const int Grid = 16;
    public const int Health = 17;
    /// <summary>
    /// For example, HeroUnit is 18, so componentNames[18] is "HeroUnit" and componentTypes[18] is
    /// HeroUnitComponent.
    /// </summary>
    public const int HeroUnit = 18;
    public const int HitWave = 19;
    public const int JuggernautRemainingDamage = 20;
    public const int JuggernautTouched = 21;
    public const int LastHit = 22;
    public const int LastUnit = 23;
    public const int LastUnitSpawned = 24;
    public const int LightningStrikePowerUp = 25;
    public const int MeteorStrikePowerUp = 26;
    public const int NinjaDamage = 27;
    public const int NinjaHero = 28;
    public const int Node = 29;
    public const int PoisonHero = 30;
    public const int Position = 31;
    public const int Prefab = 32;
    public const int Ranged = 33;
    public const int Scale = 34;
    public const int Score = 35;
    public const int Shield = 36;
    public const int StormcallerHero = 37;
    public const int Tutorial = 38;
    public const int Unit = 39;
    public const int View = 40;
    public const int Wave = 41;

    /// <summary>
    /// This is one past the highest index, Wave = 41, so it stays correct only if it is raised with
    /// every added constant.
    /// </summary>
    public const int TotalComponents = 42;

    /// <summary>
    /// Each name is the constant's identifier without a Component suffix, placed at the index its
    /// constant holds, so componentNames[GameComponentIds.Position] yields "Position" from slot 31.
    /// </summary>
    public static readonly string[] componentNames = {
        "BacksideHeroUnit",
        "BringDownBalls",
        "Chest",
        "ChestDropped",
        "Color",
        "Commander",
        "Damage",
        "Dead",
        "Enemy",
        "EnemyHealthBarColor",
        "EnemyVisual",
        "FastForward",
        "Force",
        "FrontlineHeroUnit",
        "GameData",
        "GameStatus",
        "Grid",
        "Health",
        "HeroUnit",
        "HitWave",
        "JuggernautRemainingDamage",
        "JuggernautTouched",
        "LastHit",
        "LastUnit",
        "LastUnitSpawned",
        "LightningStrikePowerUp",
        "MeteorStrikePowerUp",
        "NinjaDamage",
        "NinjaHero",
        "Node",
        "PoisonHero",
        "Position",
        "Prefab",
        "Ranged",
        "Scale",
        "Score",
        "Shield",
        "StormcallerHero",
        "Tutorial",
        "Unit",
        "View",
        "Wave"
    };

    /// <summary>
    /// The order matches componentNames entry for entry. BacksideHeroUnit at 0 and
    /// FrontlineHeroUnit at 13 are types without a Component suffix, but they still sit at the
    /// indexes of their constants.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(BrataRen.ALDATIA.BacksideHeroUnit),
        typeof(BrataRen.ALDATIA.BringDownBallsComponent),
        typeof(BrataRen.ALDATIA.ChestComponent),
        typeof(BrataRen.ALDATIA.ChestDroppedComponent),
        typeof(BrataRen.ALDATIA.ColorComponent),
        typeof(BrataRen.ALDATIA.CommanderComponent),
        typeof(BrataRen.ALDATIA.DamageComponent),
        typeof(BrataRen.ALDATIA.DeadComponent),
        typeof(BrataRen.ALDATIA.EnemyComponent),
        typeof(BrataRen.ALDATIA.EnemyHealthBarColorComponent),
        typeof(BrataRen.ALDATIA.EnemyVisualComponent),
        typeof(BrataRen.ALDATIA.FastForwardComponent),
        typeof(BrataRen.ALDATIA.ForceComponent),
        typeof(BrataRen.ALDATIA.FrontlineHeroUnit),
        typeof(BrataRen.ALDATIA.GameDataComponent),
        typeof(BrataRen.ALDATIA.GameStatusComponent),
        typeof(BrataRen.ALDATIA.GridComponent),
        typeof(BrataRen.ALDATIA.HealthComponent),
        typeof(BrataRen.ALDATIA.HeroUnitComponent),
        typeof(BrataRen.ALDATIA.HitWaveComponent),
        typeof(BrataRen.ALDATIA.JuggernautRemainingDamageComponent),
        typeof(BrataRen.ALDATIA.JuggernautTouchedComponent),
        typeof(BrataRen.ALDATIA.LastHitComponent),
        typeof(BrataRen.ALDATIA.LastUnitComponent),
        typeof(BrataRen.ALDATIA.LastUnitSpawnedComponent),
        typeof(BrataRen.ALDATIA.LightningStrikePowerUpComponent),
        typeof(BrataRen.ALDATIA.MeteorStrikePowerUpComponent),
        typeof(BrataRen.ALDATIA.NinjaDamageComponent),
        typeof(BrataRen.ALDATIA.NinjaHeroComponent),
        typeof(BrataRen.ALDATIA.NodeComponent),
        typeof(BrataRen.ALDATIA.PoisonHeroComponent),
        typeof(BrataRen.ALDATIA.PositionComponent),
        typeof(BrataRen.ALDATIA.PrefabComponent),
        typeof(BrataRen.ALDATIA.RangedComponent),
        typeof(BrataRen.ALDATIA.ScaleComponent),
        typeof(BrataRen.ALDATIA.ScoreComponent),
        typeof(BrataRen.ALDATIA.ShieldComponent),
        typeof(BrataRen.ALDATIA.StormcallerHeroComponent),
        typeof(BrataRen.ALDATIA.TutorialComponent),
        typeof(BrataRen.ALDATIA.UnitComponent),
        typeof(BrataRen.ALDATIA.ViewComponent),
        typeof(BrataRen.ALDATIA.WaveComponent)
    };
}
