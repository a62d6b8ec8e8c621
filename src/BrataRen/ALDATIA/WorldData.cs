/*
 * Container holding one StageData reference as its only field.
 */
namespace BrataRen.ALDATIA {
    public class WorldData {
        public StageData stage;
    }
}
