/*
 * In a frame where the status is PLAYER_START_ATTACK, spawns the whole attack line in order. An
 * optional frontline hero comes first, then all frontline units, all backside units and an
 * optional backside hero, each placed further back from the commander against the attack
 * direction. It then flags the final spawned entity as the last unit, switches to PLAYER_ATTACKING
 * and counts the attack. The spawned entities carry Prefab and Position, which the view and
 * position systems react to.
 */
using Entitas;
using UnityEngine;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA {
	public class UnitSystem : ISetPool, IExecuteSystem {

        #region Member variables
        private Pool pool;
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

        #region IExecuteSystem implementation
		public void Execute () {
			if (pool.gameStatus.value == GameStatus.PLAYER_START_ATTACK) {
                UnitViewController.didFirstUnitComeBack = false;

                Entity lastEntity = null;

                int counter = 0;

                if (pool.hasFrontlineHeroUnit) {
                    lastEntity = CreateHeroUnit(pool.frontlineHeroUnit.value, pool.gameData.attackDirection, GetPosition(counter));
                    // A hero takes two slots, so after a frontline hero the first regular unit
                    // sits at counter 2, 4.6 units behind the commander.
                    counter++;
                    counter++;
                }

                var frontlineUnitList = UnitUtils.GetUnits (UnitType.Frontline);
                foreach (var unit in frontlineUnitList) {
                    lastEntity = CreateUnit(unit, GetPosition(counter));
                    counter++;
                }

                var backsideUnitList = UnitUtils.GetUnits (UnitType.Backside);
                foreach (var unit in backsideUnitList) {
                    lastEntity = CreateUnit(unit, GetPosition(counter));
                    counter++;
                }

                if (pool.hasBacksideHeroUnit) {
                    // The slot before the backside hero is left empty as a gap.
                    counter++;
                    lastEntity = CreateHeroUnit(pool.backsideHeroUnit.value, pool.gameData.attackDirection, GetPosition(counter));
                    counter++;
                }

                // Needs at least one hero or unit to exist; otherwise lastEntity is still null
                // here.
                lastEntity.IsLastUnit(true);

                pool.ReplaceGameStatus(GameStatus.PLAYER_ATTACKING);

                StageUtils.IncreaseAttackCount();
            }
        }

        private Vector3 GetPosition (int counter) {
            // Each slot is 2.3 units further back; counter 3 with direction (0, 1, 0) gives the
            // commander position minus (0, 6.9, 0).
            return GameUtils.game.player.commander.position - counter * pool.gameData.attackDirection * 2.3f;
        }

        public Entity CreateHeroUnit (HeroUnitData heroUnit, Vector3 direction, Vector3 position) {
            var entity = pool.CreateEntity()
                             .AddHeroUnit(heroUnit)
                             .AddForce(900f, direction)
                             .AddPosition(position)
                             .AddDamage(heroUnit.Damage)
                             .AddScale(new Vector3(1.5f, 1.5f, 2f))
                             .AddPrefab(heroUnit.prefab);
            // Records the hero's use for the stage by id and level.
            StageUtils.UseHeroUnit(heroUnit.id, heroUnit.level);
            return entity;
        }

        public Entity CreateUnit (UnitData unit, Vector3 position) {
            var entity = pool.CreateEntity ()
                             .AddUnit (unit)
                             .AddForce (Constants.UNIT_START_FORCE * unit.speed * 1f, pool.gameData.attackDirection)
                             .AddPosition (position)
                             .AddDamage (unit.damage)
                             .AddScale (new Vector3(1.5f, 1.5f, 2f))
                             .AddPrefab (unit.prefab);
            return entity;
        }
        #endregion
    }
}
