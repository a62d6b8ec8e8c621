/*
 * Holds an entity's origin cell and the cells it covers, kept by GridUtils.
 */
using Entitas;

namespace BrataRen.ALDATIA
{
    [Game]
    public class NodeComponent : IComponent
    {
        public Index origin;
        public Index[] indices;
    }
}
