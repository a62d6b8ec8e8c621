/*
 * Whenever a GameStatus component is added and the status is ENEMIES_ADVANCING, picks one unlocked
 * frontline hero unit and one unlocked backside hero unit at random. The choices are stored in the
 * pool's single FrontlineHeroUnit and BacksideHeroUnit components. If no unit of a type is
 * unlocked, that component keeps its previous value.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA {
    public class HeroUnitSystem : ISetPool, IReactiveSystem, IReactiveExecuteSystem {
       
        #region Member variables
        private Pool pool;

        public TriggerOnEvent trigger { get { return GameMatcher.GameStatus.OnEntityAdded(); } }
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

        #region IReactiveExecuteSystem implementation
        public void Execute (List<Entity> entities) {
            if (pool.gameStatus.value == GameStatus.ENEMIES_ADVANCING) {
                HeroUnitData[] frontlineHeroUnits = HeroUnitUtils.GetUnlockedHeroUnitsOfType(HeroUnitType.Frontline);
                HeroUnitData[] backsideHeroUnits = HeroUnitUtils.GetUnlockedHeroUnitsOfType(HeroUnitType.Backside);
                if (frontlineHeroUnits.Length > 0) {
                    // Random.Range with int arguments excludes the maximum, so the index runs from
                    // 0 to Length-1; with 3 units it is 0, 1 or 2.
                    pool.ReplaceFrontlineHeroUnit(frontlineHeroUnits[UnityEngine.Random.Range(0, frontlineHeroUnits.Length)]);
                }
                if (backsideHeroUnits.Length > 0) {
                    pool.ReplaceBacksideHeroUnit(backsideHeroUnits[UnityEngine.Random.Range(0, backsideHeroUnits.Length)]);
                }
            }
        }
        #endregion
    }
}
