/*
 * Game component without fields whose entities LightningStrikePowerUpSystem consumes and destroys.
 */
using Entitas;

namespace BrataRen.ALDATIA {
    [Game]
    public class LightningStrikePowerUpComponent : IComponent {
    }
}
