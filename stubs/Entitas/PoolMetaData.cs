// Stands in for the Entitas core: the name and component table a pool is created with.
using System;

namespace Entitas {
    public class PoolMetaData {
        public readonly string poolName;

        public PoolMetaData(string poolName, string[] componentNames, Type[] componentTypes) {
            this.poolName = poolName;
        }
    }
}
