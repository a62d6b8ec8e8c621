/*
 * Game component holding an integer damage amount for an entity.
 */
using Entitas;

namespace BrataRen.ALDATIA {
	[Game]
	public class DamageComponent : IComponent {
		public int value;
	}
}
