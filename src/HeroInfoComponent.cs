using Entitas;

/// <summary>
/// Ui-pool slot for the hero info; it carries no data.
/// </summary>
[Ui]
public class HeroInfoComponent : IComponent {
}
