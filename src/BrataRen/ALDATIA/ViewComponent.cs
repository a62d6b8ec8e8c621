/*
 * Entitas component linking a Game-context entity to its view controller.
 */
using Entitas;
using Entitas.CodeGenerator;

namespace BrataRen.ALDATIA {
	[Game]
	public class ViewComponent : IComponent {
		public IViewController controller;
	}
}
