/*
 * Snaps the view of each entity that gains Health and Node to the world position of its grid
 * cells. GetWorldGridPosition, also used by FallSystem and GridUtils, averages the cell positions,
 * so a multi-cell entity sits at their middle.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class GridSystem : IReactiveSystem
    {        

        public TriggerOnEvent trigger
        {
            get
            {
                return Matcher.AllOf(GameMatcher.Health, GameMatcher.Node).OnEntityAdded();
            }
        }

        public void Execute(List<Entity> entities)
        {
            foreach (var entity in entities)
            {
                entity.view.controller.position = GetWorldGridPosition(entity.node.indices);
            }
        }

        /// <summary>
        /// Example: cells (0,0) and (1,1) give (-5, 10.43) and (-3, 8.43), which average to (-4,
        /// 9.43).
        /// </summary>
        public static Vector3 GetWorldGridPosition(Index[] indices)
        {
            Vector3 sum = Vector3.zero;

            foreach (Index index in indices)
            {
                float posX = index.x * 2 - 5f;
                float posY = 10.43f - (index.y) * 2;
                sum = sum + new Vector3(posX, posY, 0f);
            }

            return sum / indices.Length;
        }
    }
}
