/// <summary>
/// Passes the fixed pool name "Game" to the Entitas PoolAttribute base constructor.
/// </summary>
public class GameAttribute : Entitas.CodeGenerator.PoolAttribute {

    public GameAttribute() : base("Game") { }
}
