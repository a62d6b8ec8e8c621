/*
 * Game component without fields whose entities MeteorStrikePowerUpSystem consumes and destroys.
 */
using Entitas;

namespace BrataRen.ALDATIA {
	[Game]
	public class MeteorStrikePowerUpComponent : IComponent {
	}
}
