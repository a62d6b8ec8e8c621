/// <summary>
/// Sound effect and music names as string constants, matching the string effect parameter of
/// IAudio.PlayEffect.
/// </summary>
public static class Effect
{
	/// <summary>
	/// NONE is the text none, not an empty or null string.
	/// </summary>
	public const string NONE = "none";

	public const string UI_TAP = "uitap";

	public const string PLAY = "play";

	public const string NEW_HIGHSCORE = "newhighscore";

	public const string HIT_WALL = "hitwall";

	public const string ENEMY_HIT = "enemyhit";

	public const string ENEMY_DESTROYED = "enemydestroyed";

	public const string LEVEL_WON = "levelwon";

	public const string LEVEL_LOST = "levellost";

	public const string LEVEL_UP = "levelup";

	public const string PURCHASE_SUCCESSFUL = "purchasesuccessful";

	public const string PURCHASE_FAILED = "purchasefailed";

	public const string UNIT_BOUGHT = "unitbought";

	public const string UNIT_SOLD = "unitsold";

	public const string UPGRADE_SUCCESSFUL = "upgradesuccessful";

	/// <summary>
	/// Music names share this class with effects, while IMusicAudio.SetMusic selects music by the
	/// Music enum instead.
	/// </summary>
	public const string IN_GAME_MUSIC = "ingamemusic";

	public const string MENU_MUSIC = "menumusic";

	public const string ENEMY_FIRE = "enemyfire";

	public const string WALL_DAMAGE = "walldamage";

	public const string METEOR_STRIKE_START = "meteorstrikestart";

	public const string METEOR_STRIKE_HIT = "meteorstrikehit";

	public const string LIGHTNING_STRIKE = "lightningstrike";

	/// <summary>
	/// Enemy names from here to STORMCALLER_HIT use underscores, unlike the run-together names
	/// above, so callers must match them exactly.
	/// </summary>
	public const string HOTSHOT_ENTER = "hotshot_enter";

	public const string HOTSHOT_HIT = "hotshot_hit";

	public const string JUGGERNAUT_ENTER = "juggernaut_enter";

	public const string JUGGERNAUT_HIT = "juggernaut_hit";

	public const string KAMIKAZE_HIT = "kamikaze_hit";

	public const string KAMIKAZE_READY = "kamikaze_ready";

	public const string NINJA_ENTER = "ninja_enter";

	public const string NINJA_HIT = "ninja_hit";

	public const string POISON_IVY_ENTER = "poison_ivy_enter";

	public const string POISON_IVY_HIT = "poison_ivy_hit";

	public const string POISON_IVY_TOUCH = "poison_ivy_touch";

	public const string STORMCALLER_ENTER = "stormcaller_enter";

	public const string STORMCALLER_HIT = "stormcaller_hit";

	/// <summary>
	/// Names return to the run-together style for keys, chests and the rest.
	/// </summary>
	public const string KEY_DROPPED = "keydropped";

	public const string CHEST_DROPPED = "chestdropped";

	public const string CHEST_APPEAR = "chestappear";

	public const string CHEST_UNLOCKED = "chestunlocked";

	public const string MAGIC = "magic";

	public const string ENEMY_ENTER = "enemyenter";

	public const string BOSS_KILL = "bosskill";

	public const string CANCEL_ATTACK = "cancelattack";

	public const string PRIZE_COUNT = "prizecount";

	public const string SPELL_NOTIFICATION = "spellnotification";

	public const string SPELL_UPGRADE = "spellupgrade";
}
