/*
 * Checks the stage outcome every frame. If the commander is dead, it adds the remaining enemies'
 * currency to the chest, rewards the chest and records the wave of death. Below player stage level
 * 3 it then opens a try-again popup, resets XP and takes back a dropped chest; otherwise it fires
 * the stage_failed trigger and ends the game. On both paths it plays the loss sound, turns off
 * fast forward and sets STAGE_ENDED. Otherwise the stage completes once the waves are spent, no
 * Enemy or Unit entities remain and the chest key animation is done. Completion fires tutorial
 * triggers for levels 1 and 2, rewards the chest and advances the stage.
 */
using Entitas;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class StageSystem : ISetPool, IExecuteSystem {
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
			GameData gameData = (GameData)Framework.Context.Context.GetInstance().GetData("game_context", "game_data");
            var isCommanderDead = pool.commanderEntity.isDead;

            if (isCommanderDead) {
                UpdateStageChest();
                StageUtils.RewardChest();
                if (pool.commanderEntity.hasHitWave) {
                    StageUtils.SetDeathWave(pool.commanderEntity.hitWave.value);
                }
                if (gameData.player.stageLevel < 3) {
                    Main.GetInstance().OpenTryAgainPopup();
                    PlayerUtils.SetXPTo (0, true);
                    if (StageUtils.IsChestDropped()) {
                        PlayerUtils.RemoveLastChest();
                        gameData.world.stage.isChestDropped = false;
                    }
                } else {
                    TutorialController.context.AddTrigger ("stage_failed");
                    Main.GetInstance().GameOver();
                }

                GameServices.GetAudioService().PlayEffect("levellost");
                pool.enableFastForward = false;
                pool.ReplaceGameStatus(GameStatus.STAGE_ENDED);
                return;
            }

			var outWaves = gameData.world.stage.currentWaveIndex >= gameData.world.stage.waveCount;
            var noEnemies = pool.GetGroup(GameMatcher.Enemy).count == 0;
            var noUnit = pool.GetGroup(GameMatcher.Unit).count == 0;
            // A stage with no dropped chest does not wait for the key animation.
            var animationIsFinished = StageUtils.IsKeyAnimationFinished() || !StageUtils.IsChestDropped();

			bool isStageCompleted = outWaves && noEnemies && noUnit && animationIsFinished;
            if (isStageCompleted) {
                if (gameData.world.stage.level == 1) {
                    TutorialController.context.AddTrigger ("first_stage_completed");
                } else if (gameData.world.stage.level == 2) {
                    TutorialController.context.AddTrigger ("second_stage_completed");
                }
                UpdateStageChest();
                StageUtils.RewardChest();
                Main.GetInstance().StageCompleted();
                PlayerUtils.AdvanceStage();
                // Status advances only from PLAYER_ATTACK_OVER, so completion reached in any other
                // status leaves it unchanged.
                if (pool.gameStatus.value == GameStatus.PLAYER_ATTACK_OVER) {
                    pool.ReplaceGameStatus(GameStatus.ENEMIES_SPAWNING);
                }
                pool.enableFastForward = false;
                Debug.Log("NEXT STAGE: " + gameData.world.stage.level);
            } else if (pool.gameStatus.value == GameStatus.PLAYER_ATTACK_OVER) {
				pool.ReplaceGameStatus(GameStatus.ENEMIES_SPAWNING);
            }
        }
        #endregion

        private void UpdateStageChest () {
            // Enemies still alive feed the chest on both loss and completion; three enemies worth
            // 5 each add 15.
            var remainingEnemies = pool.GetGroup(GameMatcher.Enemy);
            int totalCurrency = 0; 
            foreach (var enemy in remainingEnemies.GetEntities()) {
                totalCurrency += enemy.enemy.data.currencyReward;
            }
            StageUtils.AddSoftCurrencyToChest(totalCurrency);
        }
    }
}
