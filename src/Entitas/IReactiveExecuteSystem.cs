/*
 * A system whose Execute receives a list of entities instead of no arguments.
 */
using System.Collections.Generic;

namespace Entitas {
    public interface IReactiveExecuteSystem : ISystem {
        void Execute(List<Entity> entities);
    }
}
