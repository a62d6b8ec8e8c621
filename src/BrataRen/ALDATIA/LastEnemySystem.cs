/*
 * Awards the stage key once. Each Execute checks that the stage has ended, the last wave is
 * reached, no enemies remain and a chest has dropped. The first time all hold, it plays a sound,
 * updates the key tutorial, flies a pooled key to the chest panel and calls StageUtils.GiveKey; on
 * arrival the pooled objects return and StageUtils is told the animation finished. Teardown stops
 * the flight and returns the pooled objects.
 */
using System;
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class LastEnemySystem : ISetPool, IExecuteSystem, IInitializeSystem, ITearDownSystem {
        Pool pool;

        /// <summary>
        /// Kept so TearDown can cancel its tween.
        /// </summary>
        GameObject key;
        List<GameObject> particles;

        GameObject ChestPanel;

        /// <summary>
        /// Set on the first award and never reset, so the key is given at most once per system
        /// instance.
        /// </summary>
        bool keyEarned;
        
        
        public void Initialize() {
            particles = new List<GameObject>();
            ChestPanel = GameObject.FindGameObjectWithTag("ChestPanel");
        }

        public void SetPool(Pool pool) {
            this.pool = pool;
        }

        public void Execute() {
            var gameData = (GameData) Context.GetInstance().GetData("game_context", "game_data");
            // Uses >= so an index past waveCount still counts as the last wave.
            var isLastWave = gameData.world.stage.currentWaveIndex >= gameData.world.stage.waveCount;
            var noOtherEnemies = pool.GetGroup(GameMatcher.Enemy).count == 0;
            var isStageEnded = pool.gameStatus.value == GameStatus.STAGE_ENDED;
            
            // keyEarned is set in the same Execute that starts the animation, so the next Execute
            // cannot start a second one.
            if (isStageEnded && isLastWave && noOtherEnemies && !keyEarned && StageUtils.IsChestDropped()) {
                StartKeyEarnAnimation();
                keyEarned = true;
                StageUtils.GiveKey();
            }
        }
        
        private void StartKeyEarnAnimation() {
            GameServices.GetAudioService().PlayEffect("keydropped");

            // Execute calls this only when the status is STAGE_ENDED, so from there the
            // KeyIntroduction tutorial is marked completed rather than triggered.
            if (pool.gameStatus.value.Equals(GameStatus.PLAYER_ATTACKING)) {
                TutorialController.context.AddTrigger("key_gained");
            } else {
                var gameData = (GameData) Context.GetInstance().GetData("game_context", "game_data");
                foreach (var tutorial in gameData.player.tutorials) {
                    if (tutorial.id.Equals("KeyIntroduction")) {
                        tutorial.isCompleted = true;
                    }
                }
            }

            
            
            
            key = ObjectPool.GetInstance().GetObject("BW_Key_InGame");
            // The key is placed at the world origin under the chest panel and tracked for
            // DestroyKeyAnimation; its flight to the panel ends the key animation.
            key.transform.position = new Vector3(0, 0, 0);
            key.gameObject.transform.SetParent(ChestPanel.gameObject.transform);
            particles.Add(key);
            key.gameObject.SetActive(true);
            // On completion the key is returned to the pool before StageUtils hears that the
            // animation finished.
            LeanTween.move(key, ChestPanel.transform.position, 0.4f).setOnComplete(() => {
                DestroyKeyAnimation();
                StageUtils.KeyAnimationFinished();
            });
        }
        
        /// <summary>
        /// Returns every tracked object and clears the list, so a second call returns nothing.
        /// </summary>
        private void DestroyKeyAnimation()
        {
            foreach (var particle in particles) {
                ObjectPool.GetInstance().ReturnObject(particle);
            }
            particles.Clear();
        }

        public void TearDown() {
            // A match torn down while the key flies (a loss on the last wave) ends the flight here.
            if (key != null) LeanTween.cancel(key);
            // If the flight already finished, the list is empty and this returns nothing.
            DestroyKeyAnimation();
        }
    }
}
