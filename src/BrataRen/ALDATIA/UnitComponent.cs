/*
 * Game component attaching a regular unit's UnitData to its entity.
 */
using Entitas;

namespace BrataRen.ALDATIA {
	[Game]
	public class UnitComponent : IComponent {
		public UnitData data;
	}
}
