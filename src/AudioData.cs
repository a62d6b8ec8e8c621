/*
 * Holds the sound clips for game events and the two music tracks as one Unity asset. Each effect
 * field is an array of interchangeable variants. OnEnable files those arrays under lowercase
 * string keys. GetEffectClip looks up a key and returns one variant at random. GetMusic picks a
 * track from a Music value.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioData : ScriptableObject {
	public AudioClip None;
	public AudioClip[] UI_TAP;
	/// <summary>
	/// Every clip in an array is a candidate for the same event, and GetEffectClip chooses among
	/// them with equal chance.
	/// </summary>
	public AudioClip[] PLAY;          
	public AudioClip[] NEW_HIGHSCORE;
	public AudioClip[] HIT_WALL;
	public AudioClip[] ENEMY_HIT;
	public AudioClip[] ENEMY_DESTROYED;
	public AudioClip[] LEVEL_WON;
	public AudioClip[] LEVEL_UP;
	public AudioClip[] LEVEL_LOST;
	public AudioClip[] PURCHASE_SUCCESSFUL;
	public AudioClip[] PURCHASE_FAILED;
	public AudioClip[] UNIT_BOUGHT;
	public AudioClip[] UNIT_SOLD;
	public AudioClip[] UPGRADE_SUCCESSFUL;
	public AudioClip[] ENEMY_FIRE;
	public AudioClip[] WALL_DAMAGE;
	public AudioClip[] METEOR_STRIKE_HIT;
	public AudioClip[] METEOR_STRIKE_START;
	public AudioClip[] LIGHTNING_STRIKE;
	public AudioClip[] HOTSHOT_ENTER;
	public AudioClip[] HOTSHOT_HIT;
	public AudioClip[] JUGGERNAUT_ENTER;
	public AudioClip[] JUGGERNAUT_HIT;
	public AudioClip[] KAMIKAZE_HIT;
	public AudioClip[] KAMIKAZE_READY;
	public AudioClip[] NINJA_ENTER;
	public AudioClip[] NINJA_HIT;
	public AudioClip[] POISON_IVY_ENTER;
	public AudioClip[] POISON_IVY_HIT;
	public AudioClip[] POISON_IVY_TOUCH;
	public AudioClip[] STORMCALLER_ENTER;
	public AudioClip[] STORMCALLER_HIT;
	public AudioClip[] KEY_DROPPED;
	public AudioClip[] CHEST_DROPPED;
	public AudioClip[] CHEST_APPEAR;
	public AudioClip[] CHEST_UNLOCKED;
	public AudioClip[] MAGIC;
	public AudioClip[] ENEMY_ENTER;
	public AudioClip[] BOSS_KILL;
	public AudioClip[] CANCEL_ATTACK;
	public AudioClip[] PRIZE_COUNT;
	public AudioClip[] SPELL_NOTIFICATION;
	public AudioClip[] SPELL_UPGRADE;
	public AudioClip IN_GAME_MUSIC;
	public AudioClip MENU_MUSIC;

	/// <summary>
	/// Built in OnEnable, so any lookup before the asset is enabled finds this null.
	/// </summary>
	private Dictionary<string, AudioClip[]> effectToClipMap;

	void OnEnable() {
		// The dictionary stores references to the arrays as they are now, so assigning a new array
		// to a field afterwards does not change what GetEffectClip returns; editing elements of an
		// existing array does.
		effectToClipMap = new Dictionary<string, AudioClip[]>{
			{"none", null},
			{"uitap", UI_TAP},
			{"play", PLAY},
			{"newhighscore", NEW_HIGHSCORE},
			{"hitwall", HIT_WALL},
			{"enemyhit", ENEMY_HIT},
			{"enemydestroyed", ENEMY_DESTROYED},
			{"levelwon", LEVEL_WON},
			{"levelup", LEVEL_UP},
			{"levellost", LEVEL_LOST},
			{"purchasesuccessful", PURCHASE_SUCCESSFUL},
			{"purchasefailed", PURCHASE_FAILED},
			{"unitbought", UNIT_BOUGHT},
			{"unitsold", UNIT_SOLD},
			{"upgradesuccessful", UPGRADE_SUCCESSFUL},
			{"enemyfire", ENEMY_FIRE},
			{"walldamage", WALL_DAMAGE},
			{"meteorstrikehit", METEOR_STRIKE_HIT},
			{"meteorstrikestart", METEOR_STRIKE_START},
			{"lightningstrike", LIGHTNING_STRIKE},
			{"hotshot_enter", HOTSHOT_ENTER},
			{"hotshot_hit", HOTSHOT_HIT},
			{"juggernaut_enter", JUGGERNAUT_ENTER},
			{"juggernaut_hit", JUGGERNAUT_HIT},
			{"kamikaze_hit", KAMIKAZE_HIT},
			{"kamikaze_ready", KAMIKAZE_READY},
			{"ninja_enter", NINJA_ENTER},
			{"ninja_hit", NINJA_HIT},
			{"poison_ivy_enter", POISON_IVY_ENTER},
			{"poison_ivy_hit", POISON_IVY_HIT},
			{"poison_ivy_touch", POISON_IVY_TOUCH},
			{"stormcaller_enter", STORMCALLER_ENTER},
			{"stormcaller_hit", STORMCALLER_HIT},
			{"keydropped", KEY_DROPPED},
			{"chestdropped", CHEST_DROPPED},
			{"chestappear", CHEST_APPEAR},
			{"chestunlocked", CHEST_UNLOCKED},
			{"magic", MAGIC},
			{"enemyenter", ENEMY_ENTER},
			{"bosskill", BOSS_KILL},
			{"cancelattack", CANCEL_ATTACK},
			{"prizecount", PRIZE_COUNT},
			{"spellnotification", SPELL_NOTIFICATION},
			{"spellupgrade", SPELL_UPGRADE}
		};
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so with 3 clips the index is 0, 1
	/// or 2. A key not in the map throws KeyNotFoundException, and an empty array gives Range(0,0)
	/// = 0, which throws IndexOutOfRangeException.
	/// </summary>
	public AudioClip GetEffectClip(string effect) {
		return effectToClipMap[effect][Random.Range(0, effectToClipMap[effect].Length)];
	}

	public AudioClip GetMusic(Music music) {
		switch(music) {
			case Music.InGame: return IN_GAME_MUSIC;
			case Music.Menu: return MENU_MUSIC;
		}

		// Any Music value other than InGame or Menu falls back to the in-game track.
		return IN_GAME_MUSIC;
	}
}
