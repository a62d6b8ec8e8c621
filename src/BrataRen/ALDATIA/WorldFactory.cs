/*
 * Wraps a newly built stage for the given level in a new WorldData, with nothing else set.
 */
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public static class WorldFactory
    {
        public static WorldData CreateNew(int stageLevel)
        {
            return new WorldData()
            {
                stage = StageFactory.CreateStage(stageLevel)
            };
        }
    }
}
