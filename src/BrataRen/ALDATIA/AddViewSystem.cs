/*
 * Reacts to entities that gain a Prefab component. For each one it takes a pooled GameObject by
 * the prefab name, parents it under a container made in Initialize, links it to the entity and
 * stores its IViewController as the entity's View. Shield enemies and chest carriers get extra
 * effects on their EnemyViewController, and every new view starts hidden. On teardown every entity
 * in the View group has its controller reset.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA {
    public class AddViewSystem : ISetPool, IInitializeSystem, IReactiveSystem, IReactiveExecuteSystem, ITearDownSystem 
    {
        #region Member variables
        private Pool pool;
        public Transform _container;
        #endregion

        #region ISetPool implementation
        public void SetPool (Pool pool) {
            this.pool = pool;
        }
        #endregion

        #region IInitializeSystem implementation
        public void Initialize () {
            // Created once here, so Initialize must run before Execute, which parents every view
            // under this container.
            _container = new GameObject ("Game Views").transform;
        }
        #endregion

        #region IReactiveSystem implementation
        public TriggerOnEvent trigger { get { return GameMatcher.Prefab.OnEntityAdded (); } }
        #endregion

        #region IReactiveExecuteSystem implementation
        public void Execute (List<Entity> entities) {
            foreach (var e in entities) {
                GameObject go = ObjectPool.GetInstance().GetObject(e.prefab.name);
                // Passing false keeps the pooled object's local transform values instead of
                // preserving its world position.
                go.transform.SetParent (_container, false);
                if (e.hasScale) {
                    go.transform.localScale = e.scale.value;
                }
                go.Link (e, pool);

                // View is added before the shield check so that e.hasView is already true there.
                e.AddView (go.GetComponent<IViewController>());
                if (e.isShield) {
                    if (e.hasView && e.hasEnemy) {
                        e.view.controller.gameObject.GetComponent<EnemyViewController>().AddShield();
                    }
                }
                if (e.carriesChest) {
                    e.view.controller.gameObject.GetComponent<EnemyViewController>().AddChestFx();
                }
                e.view.controller.Show (false);
            }
        }
        #endregion

        #region ITearDownSystem implementation
        public void TearDown () {
            foreach (var e in pool.GetGroup (GameMatcher.View).GetEntities ()) {
                e.view.controller.Reset ();
            }
        }
        #endregion
    }
}
