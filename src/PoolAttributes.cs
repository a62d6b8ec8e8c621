/*
 * Attributes naming the Meta and Ui pools, each passing its name to PoolAttribute.
 */
using Entitas;

public class MetaAttribute : Entitas.CodeGenerator.PoolAttribute
{
    public MetaAttribute() : base("Meta") { }
}

public class UiAttribute : Entitas.CodeGenerator.PoolAttribute
{
    public UiAttribute() : base("Ui") { }
}
