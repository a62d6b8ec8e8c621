/*
 * Entitas component storing a Game-context entity's scale vector.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

namespace BrataRen.ALDATIA {
	[Game]
	public class ScaleComponent : IComponent {
		public Vector3 value;

	}
}
