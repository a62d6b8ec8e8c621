// Generated-style component members of the Meta pool (what the Entitas code generator would emit), only those the scripts use.
namespace Entitas {
    public partial class Entity {
        public Entity AddGold(int newValue) {
            var component = new BrataRen.ALDATIA.GoldComponent();
            component.value = newValue;
            return AddComponent(MetaComponentIds.Gold, component);
        }
    }
}
