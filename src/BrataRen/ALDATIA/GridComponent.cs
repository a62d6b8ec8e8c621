/*
 * Single grid component: its size and an [x, y] table of occupying entities.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA
{
    [Game]
    [SingleEntity]
    public class GridComponent : IComponent
    {
        public Size size;

        public Entity[,] nodes;
    }
}
