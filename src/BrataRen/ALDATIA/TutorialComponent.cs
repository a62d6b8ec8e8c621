/*
 * Game component holding the id of a tutorial trigger to raise.
 */
using Entitas;

namespace BrataRen.ALDATIA {
    [Game]
    public class TutorialComponent : IComponent {
        public string id;
    }
}
