/*
 * Reads and edits the commander's unit list, and derives unlock XP and army size from barracks
 * settings. Each query filters the shared list afresh. AddNewUnit copies the power level of the
 * first unit of its type, appends the new unit and saves the player. The slot check and the
 * army-size check both add barracks maxUnits to the initial frontline and backside sizes minus
 * one, and compare cumulative unlock XP with player XP.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace BrataRen.ALDATIA {
	public static class UnitUtils {
		/// <summary>
		/// Non-numeric ids give 0, because int.TryParse sets its out value to 0 on failure.
		/// </summary>
		public static int GetPowerLevel(string unitId) {
			int powerLevel = 0;
			int.TryParse(unitId, out powerLevel);
			return powerLevel;
		}

		/// <summary>
		/// Stops at the first AVAILABLE hero, checking frontline heroes before backside ones.
		/// </summary>
		public static bool CanUpgradeHeroes() {
			var frontlineHeroes = HeroUnitUtils.GetHeroUnitsOfType(HeroUnitType.Frontline);
			var backsideHeroes = HeroUnitUtils.GetHeroUnitsOfType(HeroUnitType.Backside);
			for (int i = 0; i < frontlineHeroes.Length; i++) {
				var upgradeInfo = HeroUnitUtils.CanUpgradeHeroUnit(frontlineHeroes[i]);
				if (upgradeInfo == UpgradeInfo.AVAILABLE) {
					return true;
				}
			}
			for (int i = 0; i < backsideHeroes.Length; i++) {
				var upgradeInfo = HeroUnitUtils.CanUpgradeHeroUnit(backsideHeroes[i]);
				if (upgradeInfo == UpgradeInfo.AVAILABLE) {
					return true;
				}
			}
			return false;
		}

		public static List<UnitData> GetUnits(UnitType type) {
			return PlayerUtils.GetGame().player.commander.units.Where(u => u.type == type).ToList();
		}

		/// <summary>
		/// Needs at least one unit of the requested type, since indexing [0] on an empty list
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public static UnitData AddNewUnit(UnitType unitType) {
			List<UnitData> frontlineUnits = UnitUtils.GetUnits(UnitType.Frontline);
			List<UnitData> backsideUnits = UnitUtils.GetUnits(UnitType.Backside);
			UnitData newUnit = UnitFactory.CreateBaseUnit(UnitType.Frontline);
			switch(unitType) {
			case UnitType.Frontline:
				newUnit = UnitFactory.CreateUnit(unitType, frontlineUnits[0].powerLevel);
				PlayerUtils.GetGame().player.commander.units.Add(newUnit);
				break;
			case UnitType.Backside:
				newUnit = UnitFactory.CreateUnit(unitType, backsideUnits[0].powerLevel);
				PlayerUtils.GetGame().player.commander.units.Add(newUnit);
				break;
			}
			Debug.Log("A new unit is added to: " + unitType);
			PlayerUtils.Save(PlayerUtils.GetGame().player);
			return newUnit;
		}

		public static void ReplaceUnits(UnitType type, List<UnitData> newUnits) {
			// Walks backwards so RemoveAt doesn't shift items not yet visited; the new units are
			// appended at the end, not at the removed positions.
			for (var i = PlayerUtils.GetGame().player.commander.units.Count-1; i >= 0; i--) {
				if (PlayerUtils.GetGame().player.commander.units[i].type == type) {
					PlayerUtils.GetGame().player.commander.units.RemoveAt(i);
				}
			}
			PlayerUtils.GetGame().player.commander.units.AddRange(newUnits);
		}

		public static int GetUnitCount() {
			return PlayerUtils.GetGame().player.commander.units.Count;
		}

		/// <summary>
		/// Reads the first unit of the type and throws when none exist.
		/// </summary>
		public static int GetUnitLevel(UnitType unitType) {
			List<UnitData> units = UnitUtils.GetUnits(unitType);
			return units[0].powerLevel;
		}

		/// <summary>
		/// With maxUnits 5 and initial sizes 2 and 2, a slot exists only below 8 units, and only
		/// when the cumulative unlock XP through extra unit count minus 3 is under total XP.
		/// </summary>
		public static bool IsUnitSlotAvailable() {
			return UnitUtils.GetUnitCount() < PlayerUtils.GetGame().player.commander.barracks.maxUnits +
			PlayerUtils.GetGame().player.commander.initialFrontlineSize + PlayerUtils.GetGame().player.commander.initialBacksideSize - 1 &&
				(UnitUtils.GetUnlockXP(UnitUtils.GetUnitCount() - PlayerUtils.GetGame().player.commander.initialFrontlineSize - 
					PlayerUtils.GetGame().player.commander.initialBacksideSize + 1) < PlayerUtils.GetTotalXP());
		}

		/// <summary>
		/// Even counts yield frontline and odd counts yield backside, so slots alternate.
		/// </summary>
		public static UnitType GetAvailableSlot() {
			return (UnitUtils.GetUnitCount() % 2 == 0) ? UnitType.Frontline : UnitType.Backside;
		}

		/// <summary>
		/// Total XP to unlock units 1 through upperLimit, summing each step's cost. Returns 0 when
		/// upperLimit is below 1.
		/// </summary>
		public static int GetUnlockXP(int upperLimit) {
			int xp = 0;
			Debug.Log("[GETUNLOCKXP]: XP Base: " + PlayerUtils.GetGame().player.commander.barracks.unlockXPBase + 
				"; Modifiers: " + PlayerUtils.GetGame().player.commander.barracks.unlockXPModifiers.Length);
			for (int i = 1; i <= upperLimit; i++) {
				xp += CalcUtils.Calculate(PlayerUtils.GetGame().player.commander.barracks.unlockXPBase,
					PlayerUtils.GetGame().player.commander.barracks.unlockXPModifiers, i);
			}
			return xp;
		}

		/// <summary>
		/// armySize keeps rising while the cumulative cost of that many units is below xp, up to
		/// maxUnits. If GetUnlockXP of 0, 1 and 2 is 0, 10 and 30, then xp 20 stops at 2, giving 2
		/// + 2 + 2 − 1 = 5 with initial sizes 2 and 2.
		/// </summary>
		public static int GetMaxArmySize(int xp) {
			var armySize = 0;
			while (armySize < PlayerUtils.GetGame().player.commander.barracks.maxUnits && UnitUtils.GetUnlockXP(armySize) < xp) {
				armySize++;
			}
			return armySize + PlayerUtils.GetGame().player.commander.initialFrontlineSize + PlayerUtils.GetGame().player.commander.initialBacksideSize - 1;
		}
	}
}
