// Stands in for the Entitas core: the code generator attributes that mark component classes.
using System;

namespace Entitas.CodeGenerator {
    public class PoolAttribute : Attribute {
        public readonly string poolName;

        public PoolAttribute(string poolName) {
            this.poolName = poolName;
        }
    }

    public class SingleEntityAttribute : Attribute {
    }

    public class CustomPrefixAttribute : Attribute {
        public readonly string prefix;

        public CustomPrefixAttribute(string prefix) {
            this.prefix = prefix;
        }
    }
}
