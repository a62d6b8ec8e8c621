/*
 * Whenever an entity enters the group of entities with both View and Position, copies the Position
 * x and y to its view controller and sets z to 0.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.ALDATIA {
    public class PositionSystem : IReactiveSystem, IReactiveExecuteSystem {
        #region IReactiveSystem implementation
        public TriggerOnEvent trigger { get { return Matcher.AllOf(GameMatcher.View, GameMatcher.Position).OnEntityAdded(); } }
        #endregion
        #region IReactiveExecuteSystem implementation
        public void Execute (List<Entity> entities) {
            foreach (var e in entities) {
                e.view.controller.position = new Vector3(e.position.value.x, e.position.value.y, 0);
            }
        }
        #endregion
    }
}
