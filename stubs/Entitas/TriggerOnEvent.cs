// Stands in for the Entitas core: a reactive system's trigger, a matcher plus the group event to collect on.
namespace Entitas {
    public struct TriggerOnEvent {
        public IMatcher trigger;
        public GroupEventType eventType;

        public TriggerOnEvent(IMatcher trigger, GroupEventType eventType) {
            this.trigger = trigger;
            this.eventType = eventType;
        }
    }

    public static class TriggerOnEventMatcherExtension {
        public static TriggerOnEvent OnEntityAdded(this IMatcher matcher) {
            return new TriggerOnEvent(matcher, GroupEventType.OnEntityAdded);
        }

        public static TriggerOnEvent OnEntityRemoved(this IMatcher matcher) {
            return new TriggerOnEvent(matcher, GroupEventType.OnEntityRemoved);
        }
    }
}
