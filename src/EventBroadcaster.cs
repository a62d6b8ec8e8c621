/// <summary>
/// The broadcaster IListenable hands out; nothing implements IListenable, so no member is called.
/// </summary>
public class EventBroadcaster<TEventKey>
{
}
