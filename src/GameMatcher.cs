/*
 * Supplies one ready-made single-component matcher per game component for selecting entities in
 * the game pool. Each getter builds its matcher on first read, attaches the GameComponentIds name
 * table so the matcher can refer to components by name, and keeps it in a static field for the
 * rest of the process. The getters are independent, so reading one never builds another.
 */
using Entitas;

/// <summary>
/// Static, lazily built matchers, one per game component. Each property wraps a single component
/// index (0 to 41) of GameComponentIds in an AllOf matcher and caches it, so all callers share one
/// instance. The indices follow the alphabetical order of the property names. Inserting or removing
/// a component shifts every later index, so GameComponentIds and the component count given to
/// Pools.CreateGamePool must move in step.
/// </summary>
public class GameMatcher {
    /// <summary>
    /// Stays null until BacksideHeroUnit is first read and is never reset afterwards, so the same
    /// matcher outlives any pool that is rebuilt.
    /// </summary>
    static IMatcher _matcherBacksideHeroUnit;

    public static IMatcher BacksideHeroUnit {
        get {
            // The null test limits construction to the first read. Every later read returns the
            // cached object without consulting GameComponentIds.
            if (_matcherBacksideHeroUnit == null) {
                // Matcher.AllOf returns an IMatcher. The cast exposes componentNames and would
                // throw InvalidCastException if a different implementation came back.
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.BacksideHeroUnit);
                // The array is shared by reference and not copied, so the matcher names whatever
                // GameComponentIds.componentNames holds.
                matcher.componentNames = GameComponentIds.componentNames;
                // The field is set only after the names are attached, so a cached matcher always
                // carries them.
                _matcherBacksideHeroUnit = matcher;
            }

            return _matcherBacksideHeroUnit;
        }
    }

    static IMatcher _matcherBringDownBalls;

    /// <summary>
    /// An AllOf over one index matches every entity that has BringDownBalls, whatever other
    /// components it also holds.
    /// </summary>
    public static IMatcher BringDownBalls {
        get {
            if (_matcherBringDownBalls == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.BringDownBalls);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherBringDownBalls = matcher;
            }

            return _matcherBringDownBalls;
        }
    }

    static IMatcher _matcherChest;

    /// <summary>
    /// Chest and ChestDropped have separate indices, so an entity holding only ChestDropped is not
    /// matched here.
    /// </summary>
    public static IMatcher Chest {
        get {
            if (_matcherChest == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Chest);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherChest = matcher;
            }

            return _matcherChest;
        }
    }

    static IMatcher _matcherChestDropped;

    /// <summary>
    /// Matches entities that have ChestDropped. Also having Chest neither helps nor prevents the
    /// match.
    /// </summary>
    public static IMatcher ChestDropped {
        get {
            if (_matcherChestDropped == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.ChestDropped);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherChestDropped = matcher;
            }

            return _matcherChestDropped;
        }
    }

    static IMatcher _matcherColor;

    /// <summary>
    /// Matching checks only whether Color is present, never its stored value. Filtering by value is
    /// left to the caller.
    /// </summary>
    public static IMatcher Color {
        get {
            if (_matcherColor == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Color);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherColor = matcher;
            }

            return _matcherColor;
        }
    }

    static IMatcher _matcherCommander;

    /// <summary>
    /// Two reads of Commander return the same reference, so comparing them with == gives true.
    /// </summary>
    public static IMatcher Commander {
        get {
            if (_matcherCommander == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Commander);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherCommander = matcher;
            }

            return _matcherCommander;
        }
    }

    static IMatcher _matcherDamage;

    /// <summary>
    /// Damage, NinjaDamage and JuggernautRemainingDamage are three distinct indices, and this
    /// matcher selects only the first.
    /// </summary>
    public static IMatcher Damage {
        get {
            if (_matcherDamage == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Damage);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherDamage = matcher;
            }

            return _matcherDamage;
        }
    }

    static IMatcher _matcherDead;

    /// <summary>
    /// An entity matches exactly while it carries Dead, and removing the component ends the match.
    /// </summary>
    public static IMatcher Dead {
        get {
            if (_matcherDead == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Dead);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherDead = matcher;
            }

            return _matcherDead;
        }
    }

    static IMatcher _matcherEnemy;

    /// <summary>
    /// Enemy does not cover EnemyHealthBarColor or EnemyVisual, each of which has its own index and
    /// matcher.
    /// </summary>
    public static IMatcher Enemy {
        get {
            if (_matcherEnemy == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Enemy);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherEnemy = matcher;
            }

            return _matcherEnemy;
        }
    }

    static IMatcher _matcherEnemyHealthBarColor;

    /// <summary>
    /// EnemyHealthBarColor is matched on its own index. An entity needs neither Enemy nor Color to
    /// match it.
    /// </summary>
    public static IMatcher EnemyHealthBarColor {
        get {
            if (_matcherEnemyHealthBarColor == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.EnemyHealthBarColor);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherEnemyHealthBarColor = matcher;
            }

            return _matcherEnemyHealthBarColor;
        }
    }

    static IMatcher _matcherEnemyVisual;

    /// <summary>
    /// EnemyVisual shares no index with Enemy, so an entity can match this matcher without matching
    /// Enemy.
    /// </summary>
    public static IMatcher EnemyVisual {
        get {
            if (_matcherEnemyVisual == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.EnemyVisual);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherEnemyVisual = matcher;
            }

            return _matcherEnemyVisual;
        }
    }

    static IMatcher _matcherFastForward;

    /// <summary>
    /// Selecting FastForward together with another component needs a new combined matcher. Changing
    /// this shared one would affect every caller.
    /// </summary>
    public static IMatcher FastForward {
        get {
            if (_matcherFastForward == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.FastForward);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherFastForward = matcher;
            }

            return _matcherFastForward;
        }
    }

    static IMatcher _matcherForce;

    /// <summary>
    /// Like every matcher here, this one is built on game pool indices. Used on the Meta or Ui
    /// pool, it would test an unrelated component, because those pools also number from 0.
    /// </summary>
    public static IMatcher Force {
        get {
            if (_matcherForce == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Force);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherForce = matcher;
            }

            return _matcherForce;
        }
    }

    static IMatcher _matcherFrontlineHeroUnit;

    /// <summary>
    /// FrontlineHeroUnit, BacksideHeroUnit and HeroUnit are separate indices.
    /// </summary>
    public static IMatcher FrontlineHeroUnit {
        get {
            if (_matcherFrontlineHeroUnit == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.FrontlineHeroUnit);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherFrontlineHeroUnit = matcher;
            }

            return _matcherFrontlineHeroUnit;
        }
    }

    static IMatcher _matcherGameData;

    /// <summary>
    /// GameData and GameStatus are independent matchers, so an entity with both matches each of
    /// them.
    /// </summary>
    public static IMatcher GameData {
        get {
            if (_matcherGameData == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.GameData);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherGameData = matcher;
            }

            return _matcherGameData;
        }
    }

    static IMatcher _matcherGameStatus;

    /// <summary>
    /// GameStatus is read from GameComponentIds only when this getter first runs.
    /// </summary>
    public static IMatcher GameStatus {
        get {
            if (_matcherGameStatus == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.GameStatus);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherGameStatus = matcher;
            }

            return _matcherGameStatus;
        }
    }

    static IMatcher _matcherGrid;

    /// <summary>
    /// Grid and Node are built separately, and reading Grid does not create the Node matcher.
    /// </summary>
    public static IMatcher Grid {
        get {
            if (_matcherGrid == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Grid);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherGrid = matcher;
            }

            return _matcherGrid;
        }
    }

    static IMatcher _matcherHealth;

    /// <summary>
    /// An entity matches whatever data its Health component holds.
    /// </summary>
    public static IMatcher Health {
        get {
            if (_matcherHealth == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Health);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherHealth = matcher;
            }

            return _matcherHealth;
        }
    }

    static IMatcher _matcherHeroUnit;

    /// <summary>
    /// Matches HeroUnit only. Entities tagged solely as frontline or backside heroes fall outside
    /// it.
    /// </summary>
    public static IMatcher HeroUnit {
        get {
            if (_matcherHeroUnit == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.HeroUnit);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherHeroUnit = matcher;
            }

            return _matcherHeroUnit;
        }
    }

    static IMatcher _matcherHitWave;

    /// <summary>
    /// HitWave has its own index apart from Wave, so this matcher does not select entities that
    /// carry only Wave.
    /// </summary>
    public static IMatcher HitWave {
        get {
            if (_matcherHitWave == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.HitWave);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherHitWave = matcher;
            }

            return _matcherHitWave;
        }
    }

    static IMatcher _matcherJuggernautRemainingDamage;

    /// <summary>
    /// The getter's name and the GameComponentIds constant it reads must refer to the same
    /// component, and nothing here checks that.
    /// </summary>
    public static IMatcher JuggernautRemainingDamage {
        get {
            if (_matcherJuggernautRemainingDamage == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.JuggernautRemainingDamage);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherJuggernautRemainingDamage = matcher;
            }

            return _matcherJuggernautRemainingDamage;
        }
    }

    static IMatcher _matcherJuggernautTouched;

    /// <summary>
    /// JuggernautTouched and JuggernautRemainingDamage are matched separately, and each tests a
    /// single index.
    /// </summary>
    public static IMatcher JuggernautTouched {
        get {
            if (_matcherJuggernautTouched == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.JuggernautTouched);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherJuggernautTouched = matcher;
            }

            return _matcherJuggernautTouched;
        }
    }

    static IMatcher _matcherLastHit;

    /// <summary>
    /// LastHit is independent of HitWave and LastUnit, even though their names overlap.
    /// </summary>
    public static IMatcher LastHit {
        get {
            if (_matcherLastHit == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.LastHit);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherLastHit = matcher;
            }

            return _matcherLastHit;
        }
    }

    static IMatcher _matcherLastUnit;

    /// <summary>
    /// LastUnit and LastUnitSpawned differ by index, so neither matcher selects the other's
    /// entities.
    /// </summary>
    public static IMatcher LastUnit {
        get {
            if (_matcherLastUnit == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.LastUnit);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherLastUnit = matcher;
            }

            return _matcherLastUnit;
        }
    }

    static IMatcher _matcherLastUnitSpawned;

    public static IMatcher LastUnitSpawned {
        get {
            if (_matcherLastUnitSpawned == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.LastUnitSpawned);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherLastUnitSpawned = matcher;
            }

            return _matcherLastUnitSpawned;
        }
    }

    static IMatcher _matcherLightningStrikePowerUp;

    /// <summary>
    /// LightningStrikePowerUp and MeteorStrikePowerUp each test one index, so an entity with both
    /// matches both.
    /// </summary>
    public static IMatcher LightningStrikePowerUp {
        get {
            if (_matcherLightningStrikePowerUp == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.LightningStrikePowerUp);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherLightningStrikePowerUp = matcher;
            }

            return _matcherLightningStrikePowerUp;
        }
    }

    static IMatcher _matcherMeteorStrikePowerUp;

    public static IMatcher MeteorStrikePowerUp {
        get {
            if (_matcherMeteorStrikePowerUp == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.MeteorStrikePowerUp);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherMeteorStrikePowerUp = matcher;
            }

            return _matcherMeteorStrikePowerUp;
        }
    }

    static IMatcher _matcherNinjaDamage;

    /// <summary>
    /// NinjaDamage is matched apart from Damage, so an entity with only Damage is not selected.
    /// </summary>
    public static IMatcher NinjaDamage {
        get {
            if (_matcherNinjaDamage == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.NinjaDamage);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherNinjaDamage = matcher;
            }

            return _matcherNinjaDamage;
        }
    }

    static IMatcher _matcherNinjaHero;

    /// <summary>
    /// NinjaHero, PoisonHero and StormcallerHero are independent of HeroUnit. Holding one of them
    /// does not satisfy the HeroUnit matcher.
    /// </summary>
    public static IMatcher NinjaHero {
        get {
            if (_matcherNinjaHero == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.NinjaHero);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherNinjaHero = matcher;
            }

            return _matcherNinjaHero;
        }
    }

    static IMatcher _matcherNode;

    /// <summary>
    /// Node is matched like Grid, by its own index alone.
    /// </summary>
    public static IMatcher Node {
        get {
            if (_matcherNode == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Node);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherNode = matcher;
            }

            return _matcherNode;
        }
    }

    static IMatcher _matcherPoisonHero;

    /// <summary>
    /// PoisonHero is matched by presence, and none of the hero getters combine indices.
    /// </summary>
    public static IMatcher PoisonHero {
        get {
            if (_matcherPoisonHero == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.PoisonHero);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherPoisonHero = matcher;
            }

            return _matcherPoisonHero;
        }
    }

    static IMatcher _matcherPosition;

    /// <summary>
    /// Position is matched by presence, and its stored data plays no part.
    /// </summary>
    public static IMatcher Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Position);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    static IMatcher _matcherPrefab;

    public static IMatcher Prefab {
        get {
            if (_matcherPrefab == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Prefab);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherPrefab = matcher;
            }

            return _matcherPrefab;
        }
    }

    static IMatcher _matcherRanged;

    /// <summary>
    /// Ranged matches entities that hold it, with no requirement on Unit or HeroUnit.
    /// </summary>
    public static IMatcher Ranged {
        get {
            if (_matcherRanged == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Ranged);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherRanged = matcher;
            }

            return _matcherRanged;
        }
    }

    static IMatcher _matcherScale;

    /// <summary>
    /// Scale uses the game pool's names array, as every getter here does.
    /// </summary>
    public static IMatcher Scale {
        get {
            if (_matcherScale == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Scale);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherScale = matcher;
            }

            return _matcherScale;
        }
    }

    static IMatcher _matcherScore;

    /// <summary>
    /// Score follows the same once-only construction, so its first read allocates and later reads
    /// do not.
    /// </summary>
    public static IMatcher Score {
        get {
            if (_matcherScore == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Score);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherScore = matcher;
            }

            return _matcherScore;
        }
    }

    static IMatcher _matcherShield;

    /// <summary>
    /// Shield is matched on presence, and its data is not inspected.
    /// </summary>
    public static IMatcher Shield {
        get {
            if (_matcherShield == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Shield);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherShield = matcher;
            }

            return _matcherShield;
        }
    }

    static IMatcher _matcherStormcallerHero;

    /// <summary>
    /// StormcallerHero matches independently of the other hero matchers.
    /// </summary>
    public static IMatcher StormcallerHero {
        get {
            if (_matcherStormcallerHero == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.StormcallerHero);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherStormcallerHero = matcher;
            }

            return _matcherStormcallerHero;
        }
    }

    static IMatcher _matcherTutorial;

    /// <summary>
    /// Tutorial is matched by one index, so any entity holding it is selected regardless of its
    /// other components.
    /// </summary>
    public static IMatcher Tutorial {
        get {
            if (_matcherTutorial == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Tutorial);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherTutorial = matcher;
            }

            return _matcherTutorial;
        }
    }

    static IMatcher _matcherUnit;

    /// <summary>
    /// Unit is distinct from HeroUnit, LastUnit and LastUnitSpawned, so an entity must hold Unit
    /// itself to match.
    /// </summary>
    public static IMatcher Unit {
        get {
            if (_matcherUnit == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Unit);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherUnit = matcher;
            }

            return _matcherUnit;
        }
    }

    static IMatcher _matcherView;

    public static IMatcher View {
        get {
            if (_matcherView == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.View);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }

    static IMatcher _matcherWave;

    /// <summary>
    /// Wave is selected apart from HitWave, so an entity carrying only HitWave does not match here.
    /// </summary>
    public static IMatcher Wave {
        get {
            if (_matcherWave == null) {
                var matcher = (Matcher) Matcher.AllOf(GameComponentIds.Wave);
                matcher.componentNames = GameComponentIds.componentNames;
                _matcherWave = matcher;
            }

            return _matcherWave;
        }
    }
}
