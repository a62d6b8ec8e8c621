/*
 * Game component holding a world position for an entity.
 */
using Entitas;
using UnityEngine;

namespace BrataRen.ALDATIA {
	[Game]
	public class PositionComponent : IComponent {
        public Vector3 value;
	}
}
