/*
 * Each frame, every enemy flagged StormcallerHero starts a lightning chain and loses the flag. Up
 * to STORMCALLER_HIT_SIZE random neighbours are linked, each one next to the last and not yet in
 * the chain. Each link draws a bolt and queues damage on the next enemy; the multiplier starts at
 * its constant and halves per link. All particles gather in one list that delayed calls return to
 * the object pool. Initialize must run before Execute, because it creates the lists.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class StormcallerHeroSystem : IExecuteSystem, ISetPool, IInitializeSystem
    {
        private Pool pool;
        public List<GameObject> particles;
        private List<Entity> TempNeighbours;
        private List<Entity> HitList;
        private HeroUnitData heroUnit;

        public void Initialize()
        {
            particles = new List<GameObject>();
            TempNeighbours = new List<Entity>();
            HitList = new List<Entity>();
        }

        public void SetPool(Pool pool)
        {
            this.pool = pool;
            heroUnit = HeroUnitUtils.GetHeroUnitOfType(HeroType.Stormcaller);
        }

        public void Execute()
        {
            Entity[] hitEntities = pool.GetGroup(GameMatcher.StormcallerHero).GetEntities();

            TempNeighbours.Clear();
            HitList.Clear();

            foreach (var hitEntity in hitEntities)
            {
                // Each marked enemy starts its own chain at the full factor.
                float multiplier = Constants.STORMCALLER_HIT_MULTIPLIER;
                // HitList belongs to one chain, so earlier chains do not block neighbours of later
                // ones.
                HitList.Clear();
                HitList.Add(hitEntity);
                PerformStormcallerDamageAnimation(hitEntity);
                GameServices.GetAudioService()
                    .PlayEffect("stormcaller_hit");
                // Clearing the flag takes the entity out of the group, so it starts a chain only
                // once.
                hitEntity.IsStormcallerHero(false);
                // The chain stops early when the last enemy has no unvisited neighbour.
                for (int i = 0; i < Constants.STORMCALLER_HIT_SIZE; i++) {

                    Entity next = GetRandomNeighbour(HitList[HitList.Count - 1]);

                    if (next != null)
                    {
                        HitList.Add(next);
                    } else
                    {
                        break;
                    }
                }

                // For example, a starting multiplier of 1 with hero damage 10 queues 10, then 5,
                // then 3 (CeilToInt of 2.5) on successive links.
                for (int i = 1; i < HitList.Count; i++) {
                    AnimateStormcaller(HitList[i - 1], HitList[i], multiplier);
                    multiplier *= 0.5f; 
                }
            }
        }

        /// <summary>
        /// Picks uniformly among the occupants of the square of radius 1 around the enemy's origin
        /// that are not yet in HitList; the enemy itself is excluded because it is already listed.
        /// With none left, it schedules a particle return and returns null.
        /// </summary>
        Entity GetRandomNeighbour(Entity enemy)
        {
            Entity[] neighbors = GridUtils.GetNeighbors(pool, enemy.node.origin, 1);

            TempNeighbours.Clear();

            foreach(Entity entity in neighbors)
            {
                if(HitList.IndexOf(entity) < 0)
                {
                    TempNeighbours.Add(entity);
                }
            }

            if (TempNeighbours.Count > 0)
            {
                int rand = Random.Range(0, TempNeighbours.Count);
                return TempNeighbours[rand];
            }

            LeanTween.delayedCall(0.5f, ReturnParticles);
            return null;
        }

        void AnimateStormcaller(Entity enemy1, Entity enemy2, float multiplier) { 

            GameObject particleInstance = ObjectPool.GetInstance().GetObject("lightning3");

            Vector3 position1 = enemy1.view.controller.position;
            Vector3 position2 = enemy2.view.controller.position;

            particles.Add(particleInstance);
            particleInstance.transform.position = (position1 + position2) / 2;
            // Bolt scale follows the distance between the two views: a distance of 8.5 gives scale
            // 1, stretched by 7/5 in x.
            Vector3 originalScale = Vector3.one / 8.5f * Vector3.Magnitude(position1 - position2);
            particleInstance.transform.localScale = new Vector3(originalScale.x * 7f / 5f, originalScale.y, originalScale.z);
             // Segment angle in degrees minus 90, so the object's local up axis points from enemy1
             // toward enemy2.
             particleInstance.transform.localEulerAngles = new Vector3(0, 0, (Mathf.Atan2(position2.y - position1.y, position2.x - position1.x) * 180) / Mathf.PI - 90);
            particleInstance.SetActive(true);

            // Enemies without health still get the bolt, but no damage.
            if (enemy2.hasHealth)
            {
                enemy2.health.ApplyDamage(new Damage(Mathf.CeilToInt(heroUnit.Damage * multiplier)));
                StageUtils.GiveDamageWithHeroUnit(heroUnit.id, heroUnit.level, heroUnit.Damage);

                //Stormcaller hit feedback
                StartStormcallerAnimation(enemy1, enemy2);
                PerformStormcallerDamageAnimation(enemy2);
                //End Stormcaller feedback
                GameEvents.RaiseHitEnemyEvent();

            }
            // Each delayed call returns every particle in the list and clears both entity lists,
            // whichever chain added them.
            LeanTween.delayedCall(0.5f, ReturnParticles);
        }

        /// <summary>
        /// Lightning flash on the hit enemy, doubled in scale for superstrong, plus the view's
        /// damage animation.
        /// </summary>
        private void PerformStormcallerDamageAnimation(Entity enemy)
        {
            GameObject particleInstance = ObjectPool.GetInstance().GetObject("lightning4");
            particleInstance.transform.position = enemy.view.controller.position;
            if (enemy.enemy.data.type.Equals("superstrong"))
            {
                particleInstance.transform.localScale = Vector3.one * 2.8f;
            }
            else
            {
                particleInstance.transform.localScale = Vector3.one * 1.4f;
            }


            particleInstance.gameObject.SetActive(true);
            enemy.view.controller.gameObject.GetComponent<EnemyViewController>().AnimateDamage();

            particles.Add(particleInstance);
        }

        void StartStormcallerAnimation(Entity enemy1, Entity enemy2)
        {
            GameObject particleInstance = ObjectPool.GetInstance().GetObject("lightning1");
            particleInstance.transform.position = enemy1.view.controller.position;
            // A particle travels from the first enemy to the second over 0.4 s.
            LeanTween.move(particleInstance, enemy2.view.controller.position, 0.4f);
            particles.Add(particleInstance);
            particleInstance.gameObject.SetActive(true);
        }

        void ReturnParticles()
        {
            TempNeighbours.Clear();
            HitList.Clear();
            foreach(GameObject part in particles)
            {
                ObjectPool.GetInstance().ReturnObject(part);
            }

            particles.Clear();
        }
    }
}
