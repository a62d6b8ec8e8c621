/*
 * Plays the chest reward when a ChestDropped flag appears. A pooled chest appears below centre
 * under the chest panel, waits 1.1 s, then scales up and flies to the panel; on arrival every
 * tracked object returns to the pool and the panel is told a chest was earned. The stage is told
 * of the drop and the flag entity is destroyed. The panel is reset on initialize and on teardown.
 */
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.AudioService;
using UnityEngine;

namespace BrataRen.ALDATIA {
    public class ChestSystem : ISetPool, IInitializeSystem, IReactiveSystem, ITearDownSystem {
        Pool pool;
        
        GameObject chestPanel;
        GameObject chest;

        public List<GameObject> particles;
        
        public TriggerOnEvent trigger { get { return GameMatcher.ChestDropped.OnEntityAdded(); } }

        public void Initialize() {
            // Holds every pooled object the animation takes, so DestroyChestParticle can return
            // them all at once.
            particles = new List<GameObject>();
            
            chestPanel = GameObject.FindGameObjectWithTag("ChestPanel");
            
            chestPanel.GetComponent<ChestMenu>().RestartChestPanel();
        }

        public void Execute(List<Entity> entities) {
            // Only one ChestDropped entity can exist, so one animation starts per batch.
            if (pool.isChestDropped) {
                StartChestEarnAnimation();
                // The tutorial trigger fires one second after the chest animation starts.
                Util.DelayedCall(1f, () => {
                    TutorialController.context.AddTrigger("chest_gained");
                });

                StageUtils.DropChest(0, 5, StageUtils.GetStage());
                // Destroying the flag entity lets a later ChestDropped add fire the trigger again.
                pool.DestroyEntity(pool.chestDroppedEntity);
            }
        }

        public void SetPool(Pool pool) {
            this.pool = pool;
        }
        
        private void StartChestEarnAnimation()
        {
            GameServices.GetAudioService().PlayEffect("chestdropped");

            chest = ObjectPool.GetInstance().GetObject("BW_Chest_InGame");
            chest.transform.position = new Vector3(0, -3, 0);
            chest.gameObject.transform.SetParent(chestPanel.gameObject.transform);
            particles.Add(chest);
            chest.gameObject.SetActive(true);

            // After 1.1 s the chest starts moving; the 0.4 s move then ends the sequence about 1.5
            // s after the drop.
            LeanTween.delayedCall(1.1f, StartChestMoveAnimation);
        }

        private void StartChestMoveAnimation() {
            // Scale and move share the 0.4 s duration; only the move's completion runs the
            // cleanup.
            LeanTween.scale(chest, new Vector3(10, 10, 10), 0.4f);
            LeanTween.move(chest.gameObject, new Vector3(chestPanel.transform.position.x, chestPanel.transform.position.y, chest.transform.position.z), 0.4f).setOnComplete(DestroyChestParticle);
        }
        
        private void DestroyChestParticle()
        {
            // Objects are returned before the list is cleared, and the panel is notified in
            // between.
            foreach (var particle in particles) {
                ObjectPool.GetInstance().ReturnObject(particle);
            }
            chestPanel.GetComponent<ChestMenu>().ChestEarned();
            particles.Clear();
        }

        public void TearDown() {
            // Resetting here leaves the panel in its start state for the next match.
            chestPanel.GetComponent<ChestMenu>().RestartChestPanel();
        }
    }
}
