/*
 * Static helpers over the single grid table. They map an origin and size to the covered cells,
 * test and claim cells, free them, and scan a column or a square area for occupants. Place and
 * Remove keep the grid and each entity's NodeComponent in step, so a move is Remove followed by
 * Place.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using UnityEngine.Assertions;

namespace BrataRen.ALDATIA
{
    public static class GridUtils
    {
        /// <summary>
        /// Fails if any covered cell is out of bounds or held by any entity, including the one
        /// being placed.
        /// </summary>
        public static bool CanPlace(Pool pool, Index origin, Size size)
        {
            GridComponent grid = pool.grid;
            Index[] indices = GetIndices(origin, size);

            foreach (Index i in indices)
            {
                if (!IsInBounds(pool, i)) return false;
                if (grid.nodes[i.x, i.y] != null) return false;
            }

            return true;
        }

        public static void Place(Pool pool, Entity entity, Index origin, Size size)
        {
            // When the cells are not free nothing changes, so an entity removed beforehand stays
            // off the grid.
            if (CanPlace(pool, origin, size))
            {
                GridComponent grid = pool.grid;
                NodeComponent node = entity.node;

                Index[] indices = GetIndices(origin, size);

                node.origin = origin;
                node.indices = indices;

                foreach (Index index in indices)
                {
                    grid.nodes[index.x, index.y] = entity;
                }
            }
        }

        public static void Remove(Pool pool, Entity entity)
        {
            GridComponent grid = pool.grid;
            NodeComponent node = entity.node;

            foreach (Index index in node.indices)
            {
                grid.nodes[index.x, index.y] = null;
            }

            // Origin (-1,-1) and an empty index list mark the entity as off the grid.
            node.origin = new Index(-1, -1);
            node.indices = new Index[] { };
        }

        public static bool IsInBounds(Pool pool, Index index)
        {
            GridComponent grid = pool.grid;
            return index.x >= 0 && index.x < grid.size.width && index.y >= 0 && index.y < grid.size.height;
        }

        /// <summary>
        /// The largest y is the lowest row on screen; with no indices the result is int.MinValue.
        /// </summary>
        public static int GetBottomIndexY(Entity entity)
        {
            int max = int.MinValue;

            foreach (Index index in entity.node.indices)
            {
                if(index.y > max)
                {
                    max = index.y;
                }
            }

            return max;
        }
        /// <summary>
        /// Row-major from the origin: origin (2,3) with width 2 and height 1 gives (2,3), (3,3).
        /// </summary>
        public static Index[] GetIndices(Index origin, Size size)
        {
            int total = size.width * size.height;
            int index = 0;

            Index[] indices = new Index[total];

            for (int y = 0; y < size.height; y++)
            {
                for (int x = 0; x < size.width; x++)
                {
                    indices[index++] = new Index(origin.x + x, origin.y + y);
                }
            }

            return indices;
        }

        /// <summary>
        /// Scans column x from row 9 up to row 1 and returns the first occupant, the lowest in that
        /// column; row 0 is not checked.
        /// </summary>
        public static Entity GetFirstEnemy (Pool pool, int x) {
            for (int i = 9; i >= 1; i--)
            {
                if (pool.grid.nodes[x, i] != null)
                {
                    return pool.grid.nodes[x, i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan, but returns the found cell's world position, or Vector3.zero when the column
        /// is empty.
        /// </summary>
        public static Vector3 GetFirstEnemyPosition(Pool pool, int x)
        {
            for (int i = 9; i >= 1; i--)
            {
                if (pool.grid.nodes[x, i] != null)
                {
                    Index index = new Index(x, i);
                    return new Vector3(GridSystem.GetWorldGridPosition(new Index[] { index }).x, GridSystem.GetWorldGridPosition(new Index[] { index }).y, 0f);
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Collects each distinct occupant within size cells of the origin in x and y, clamped to
        /// the grid, origin included. An enemy covering several cells is listed once.
        /// </summary>
        public static Entity[] GetNeighbors(Pool pool, Index origin, int size)
        {
            List<Entity> neighbors = new List<Entity>();

            int maxY = System.Math.Min(pool.grid.nodes.GetLength(1) - 1, origin.y + size);
            int minY = System.Math.Max(0, origin.y - size);

            int maxX = System.Math.Min(pool.grid.nodes.GetLength(0) - 1, origin.x + size);
            int minX = System.Math.Max(0, origin.x - size);

            for (int i = minY; i <= maxY; i++)
            {
                for (int j = minX; j <= maxX; j++)
                {
                    if(pool.grid.nodes[j, i] != null && neighbors.IndexOf(pool.grid.nodes[j, i]) == -1)
                    {
                        neighbors.Add(pool.grid.nodes[j, i]);
                    }
                }
            }

            return neighbors.ToArray();
        }
    }
}
