/// <summary>
/// Lazily builds one Entitas matcher per UI component, each matching entities that have that single
/// component, and caches it in a static field so later reads return the same instance. Attaching
/// the component name table lets the matcher report readable names.
/// </summary>
public class UiMatcher {
    static Entitas.IMatcher _matcherGenericPopup;
    public static Entitas.IMatcher GenericPopup {
        get {
            if (_matcherGenericPopup == null) {
                // The cast to the concrete Matcher gives access to componentNames, which is
                // assigned before caching.
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(UiComponentIds.GenericPopup);
                matcher.componentNames = UiComponentIds.componentNames;
                _matcherGenericPopup = matcher;
            }

            return _matcherGenericPopup;
        }
    }
    static Entitas.IMatcher _matcherHeroInfo;
    public static Entitas.IMatcher HeroInfo {
        get {
            if (_matcherHeroInfo == null) {
                var matcher = (Entitas.Matcher)Entitas.Matcher.AllOf(UiComponentIds.HeroInfo);
                matcher.componentNames = UiComponentIds.componentNames;
                _matcherHeroInfo = matcher;
            }

            return _matcherHeroInfo;
        }
    }
}
