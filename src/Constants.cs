/// <summary>
/// Compile-time tuning values, key names and string identifiers for the game. Top-level members
/// hold timings, positions, level thresholds, costs and key strings. Nested classes group A/B test
/// keys and variant values, analytics event and parameter names, UI event names, parameter values
/// and screen names. Because these are const, each value is inlined at its point of use, so
/// assemblies compiled against an old value keep it until they are rebuilt.
/// </summary>
public static class Constants
{
	/// <summary>
	/// The smallest timing here; the f suffix makes these single-precision floats, as Unity APIs
	/// expect.
	/// </summary>
	public const float BUTTON_TIMEOUT = 0.1f;

	/// <summary>
	/// At 7, it is below the base duration of 10 defined next.
	/// </summary>
	public const float CANCEL_ANIM_TIME_LASTHIT = 7f;

	/// <summary>
	/// The base value of 10 is a hundred times CANCEL_ANIM_TIME_BYUNIT (0.1).
	/// </summary>
	public const float CANCEL_ANIM_TIME_BASEDURATION = 10f;

	public const float CANCEL_ANIM_TIME_BYUNIT = 0.1f;

	/// <summary>
	/// Being const, any branch on this flag is fixed at compile time, and the compiler may warn
	/// that the other branch is unreachable.
	/// </summary>
	public const bool SHOW_DEFAULT_TUTORIAL = true;

	/// <summary>
	/// Equal to ACTIVATE_UNIT_THRESHOLD (-9) but declared separately, so editing one leaves the
	/// other unchanged.
	/// </summary>
	public const float COMMANDER_Y = -9f;

	/// <summary>
	/// Sits 0.5 above COMMANDER_Y: -8.5 versus -9.
	/// </summary>
	public const float UNIT_TRIGGER_Y = -8.5f;

	public const float ACTIVATE_UNIT_THRESHOLD = -9f;

	/// <summary>
	/// Horizontal partner of the threshold above: a positive 5.7 against a negative Y value.
	/// </summary>
	public const float ACTIVATE_UNIT_THRESHOLD_X = 5.7f;

	public const float AUTOMATIC_FASTFORWARD_START_TIME = 5f;

	/// <summary>
	/// Greater than 1, so multiplying a velocity by it raises the velocity by 70 percent; for
	/// example, 10 becomes 17.
	/// </summary>
	public const float AUTOMATIC_FASTFORWARD_VELOCITY_MULTIPLIER = 1.7f;

	/// <summary>
	/// A per-unit amount; scaled by 10 units, it gives 1.1.
	/// </summary>
	public const float WAIT_FOR_IDLE_PER_UNIT = 0.11f;

	/// <summary>
	/// An int rather than a float, so it can bound loops or index arrays directly.
	/// </summary>
	public const int NUMBER_OF_FIXED_STAGES = 10;

	/// <summary>
	/// Start levels ascend: shield enemies at 15 come before ranged enemies at 31.
	/// </summary>
	public const int SHIELD_ENEMY_START_LEVEL = 15;

	public const int RANGED_ENEMY_START_LEVEL = 31;

	public const int CHEST_COST = 40;

	/// <summary>
	/// Half; applied to CHEST_COST of 40, it would give 20.
	/// </summary>
	public const float CHEST_REWARDED_MULTIPLIER = 0.5f;

	public const float LAST_HIT_TIME = 4f;

	/// <summary>
	/// Among the upgrade costs, the unit's second (400) is half its first (800), and the wall's
	/// first is 600.
	/// </summary>
	public const int UNIT_FIRST_UPGRADE_COST = 800;

	public const int WALL_FIRST_UPGRADE_COST = 600;

	public const int UNIT_SECOND_UPGRADE_COST = 400;

	public const float MIN_BOUNCE_ANGLE = 4.5f;

	public const int POWERUP_HIGHLIGHT_GRID_THRESHOLD = 1;

	/// <summary>
	/// An int size beside a 0.5f multiplier; an int times 0.5f yields a float, so 2 gives 1.
	/// </summary>
	public const int STORMCALLER_HIT_SIZE = 2;

	public const float STORMCALLER_HIT_MULTIPLIER = 0.5f;

	/// <summary>
	/// The reminder thresholds differ widely: 3 enemies for the meteor against 22 for lightning.
	/// </summary>
	public const int MIN_ENEMY_COUNT_FOR_METEOR_REMINDER = 3;

	public const int MIN_ENEMY_COUNT_FOR_LIGHTNING_REMINDER = 22;

	public const int TP_CONST = 20;

	public const int CHEST_DURATION = 10800;

	public const float UNIT_START_FORCE = 75f;

	/// <summary>
	/// Key strings; every text in this block is distinct, so no two constants address the same key.
	/// </summary>
	public const string SCORE_KEY = "score";

	/// <summary>
	/// Same text as Analytics.HIGHSCORE, though the two are separate constants.
	/// </summary>
	public const string HIGH_SCORE_KEY = "highscore";

	public const string TUTORIAL_COMPLETED_KEY = "tutorial";

	/// <summary>
	/// Styles are mixed: game_index has an underscore while tutorialindex does not, so the text
	/// must be copied exactly.
	/// </summary>
	public const string GAME_INDEX_KEY = "game_index";

	public const string TUTORIAL_INDEX_KEY = "tutorialindex";

	public const string TEMP_SCORE_KEY = "tempscore";

	public const string SAVE_GAME_KEY = "savegame";

	public const string SAVE_ANALYTICS_KEY = "saveanalytics";

	public const string STAR_KEY = "star";

	public const string HAS_ACTIVE_CHEST_KEY = "hasactivechest";

	public const string CHEST_UNLOCK_START_KEY = "chestunlockstart";

	public const string HAS_LEVELED_UP_KEY = "hasleveledup";

	/// <summary>
	/// A/B test identifiers: test keys for tutorial mode, ad monetisation and difficulty, then
	/// variant values and key names.
	/// </summary>
	public static class ABTest
	{
		public const string AbTestTutorialKey = "ingame_tutorial_mode";

		public const string AbTestAdKey = "is_ad_monetised";

		public const string AbTestDifficultyKey = "difficulty";

		public const string AbTestDifficultyEasy = "easy";

		public const string AbTestDifficultyHard = "hard";

		/// <summary>
		/// Lowercase control differs from Control below; C# string equality is case-sensitive by
		/// default, so the two never compare equal.
		/// </summary>
		public const string AbTestDifficultyControl = "control";

		public const string Control = "Control";

		public const string AddedSteps = "AddedSteps";

		public const string SimplifiedIp = "SimplifiedIp";

		/// <summary>
		/// The key texts abtestkey and abtestvariantkey are lowercase with no separators, like the
		/// top-level keys.
		/// </summary>
		public const string TestKey = "abtestkey";

		public const string VariantKey = "abtestvariantkey";
	}

	/// <summary>
	/// Analytics event names and parameter keys. RESTART, CANCEL, SUCCESS and CHEST share their
	/// text with Event, so a string alone does not show which class produced it.
	/// </summary>
	public static class Analytics
	{
		public const string START = "start";

		public const string ENDGAME = "endgame";

		public const string RESTART = "restart";

		public const string GAMECENTER = "gamecenter";

		public const string AD_INSTALL = "ad_install";

		public const string TUTORIAL_FUNNEL = "tutorial_funnel";

		public const string HINT_FUNNEL = "hint_funnel";

		public const string STORE_FUNNEL = "store_funnel";

		public const string STORE_TYPE = "store_type";

		public const string HIGHSCORE = "highscore";

		public const string UI = "ui";

		public const string SKIN = "skin";

		public const string ECON_EARN = "econ_earn";

		public const string ECON_SPEND = "econ_spend";

		public const string TYPE = "type";

		public const string SCREEN = "screen";

		public const string MS_TIMESTAMP = "ms_timestamp";

		public const string STEP = "step";

		public const string CURRENCY = "currency";

		public const string GOLD = "gold";

		public const string DIAMOND = "diamond";

		public const string STAGE = "stage";

		public const string STAGE_INDEX = "stage_index";

		public const string BARRACKS_LEVEL = "barracks_level";

		public const string WALL_LEVEL = "wall_level";

		public const string FORGE_LEVEL = "forge_level";

		public const string ITEM = "item";

		public const string ITEM_LEVEL = "item_level";

		public const string LEVEL = "level";

		/// <summary>
		/// USER_LEVEL is u_level, distinct from LEVEL's plain level.
		/// </summary>
		public const string USER_LEVEL = "u_level";

		public const string LEVEL_INDEX = "level_index";

		public const string LEVEL_UP = "level_up";

		public const string AMOUNT = "amount";

		public const string DURATION = "duration";

		public const string AVG_ATTACK_DUR = "avg_attack_dur";

		public const string MAX_ATTACK_DUR = "max_attack_dur";

		public const string MOVES_COUNT = "moves_count";

		public const string GOLD_EARNED = "gold_earned";

		public const string XP_EARNED = "xp_earned";

		public const string GOLD_SPENT = "gold_spent";

		public const string DAMAGE_TAKEN = "damage_taken";

		public const string DAMAGE_DEALT = "damage_dealt";

		public const string HEALTH_LEFT = "health_left";

		public const string ENEMIES_KILLED = "enemies_killed";

		public const string ARMY_DAMAGE = "army_damage";

		public const string DAMAGE_END = "damage_end";

		public const string DAMAGE_START = "damage_start";

		public const string LAST_WAVE = "last_wave";

		public const string SUCCESS = "success";

		public const string LEAVE = "leave";

		public const string LOSE = "lose";

		public const string FAST_FORWARD = "fast_forward";

		public const string CANCEL = "cancel";

		public const string ARMY_SIZE = "army_size";

		public const string UNLOCK = "unlock";

		public const string HIT_COUNT = "hit_count";

		public const string DEATH_WAVE = "death_wave";

		public const string CHEST = "chest";

		public const string UNIT_LEVEL = "unit_level";

		public const string UNIT_PLACE = "unit_place";

		public const string TIME = "time";
	}

	/// <summary>
	/// Event names; NEWGAME and MIDGAME use the short texts newg and midg rather than full words.
	/// </summary>
	public static class Event
	{
		public const string NEWGAME = "newg";

		public const string MIDGAME = "midg";

		public const string CLOSE = "close";

		public const string PLAY = "play";

		public const string RATING = "rating";

		/// <summary>
		/// Sound and music each have separate on and off constants rather than one name with a
		/// flag.
		/// </summary>
		public const string SOUND_ON = "sound_on";

		public const string SOUND_OFF = "sound_off";

		public const string MUSIC_ON = "music_on";

		public const string MUSIC_OFF = "music_off";

		public const string BARRACKS = "barracks";

		public const string WALL = "wall";

		public const string FORGE = "forge";

		public const string SETTINGS = "settings";

		public const string STORE = "store";

		public const string PAUSE = "pause";

		public const string HOME = "home";

		public const string RESTART = "restart";

		public const string RESUME = "resume";

		public const string ABOUT = "about";

		public const string RESTORE_PURCHASE = "restore_purchase";

		public const string UPGRADE = "upgrade";

		public const string BUY = "buy";

		public const string CONVERT = "convert";

		public const string KILL = "kill";

		public const string IAP = "iap";

		public const string SELL = "sell";

		public const string ARMY_MANAGER = "army_manager";

		public const string STORE_OPEN = "store_open";

		public const string ITEM_CLICKED = "item_clicked";

		public const string CANCEL = "cancel";

		public const string FAIL = "fail";

		public const string SUCCESS = "success";

		public const string POWERUP = "powerup";

		public const string MAGIC_WELL = "magic_well";

		public const string HERO_UNIT_INFO = "hero_unit_info";

		public const string CHEST = "chest";

		public const string END = "end";

		public const string REWARDED = "rewarded";

		public const string METEOR = "meteor";

		public const string LIGHTNING = "lightning";

		/// <summary>
		/// The rewarded names append _rewarded to the texts of METEOR and LIGHTNING.
		/// </summary>
		public const string METEOR_REWARDED = "meteor_rewarded";

		public const string LIGHTNING_REWARDED = "lightning_rewarded";

		public const string CHEST_OPEN_REWARDED = "chest_open_rewarded";

		public const string EXTRA_GOLD_REWARDED = "extra_gold_rewarded";
	}

	/// <summary>
	/// Parameter values; BARRACKS, WALL, FORGE and MAGIC_WELL repeat Event's texts exactly.
	/// </summary>
	public static class Parameter
	{
		public const string BARRACKS = "barracks";

		public const string WALL = "wall";

		public const string FORGE = "forge";

		public const string UNITS = "units";

		public const string MAGIC_WELL = "magic_well";

		public const string HERO_UNIT = "hero_unit";
	}

	/// <summary>
	/// Screen names; ten end in _menu, while GENERIC, MAGIC_WELL, HERO_UNIT_INFO, STAGE_COMPLETED
	/// and CHEST_POPUP use other forms.
	/// </summary>
	public static class Screen
	{
		public const string MAIN = "main_menu";

		public const string WALL = "wall_menu";

		public const string STORE = "store_menu";

		public const string BARRACKS = "barracks_menu";

		public const string FORGE = "forge_menu";

		public const string SETTINGS = "settings_menu";

		public const string INGAME = "ingame_menu";

		public const string PAUSE = "pause_menu";

		public const string ENDGAME = "endgame_menu";

		public const string GENERIC = "generic_popup";

		public const string ARMY_MANAGER = "army_manager_menu";

		/// <summary>
		/// MAGIC_WELL and HERO_UNIT_INFO carry the same text as their Event counterparts.
		/// </summary>
		public const string MAGIC_WELL = "magic_well";

		public const string HERO_UNIT_INFO = "hero_unit_info";

		public const string STAGE_COMPLETED = "stage_completed";

		public const string CHEST_POPUP = "chest_popup";
	}
}
