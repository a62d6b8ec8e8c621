/*
 * Lazily builds and caches the one AllOf matcher for the Meta pool's Gold component, tagged with
 * the Meta name table.
 */
using Entitas;

public class MetaMatcher {
    static IMatcher _matcherGold;

    public static IMatcher Gold {
        get {
            if (_matcherGold == null) {
                var matcher = (Matcher) Matcher.AllOf(MetaComponentIds.Gold);
                matcher.componentNames = MetaComponentIds.componentNames;
                _matcherGold = matcher;
            }

            return _matcherGold;
        }
    }
}
