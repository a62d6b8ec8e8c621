/*
 * Entitas component giving a Game-context entity its prefab name.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
	[Game]
	public class PrefabComponent : IComponent {
		public string name;
	}
}
