/// <summary>
/// Exposes an EventBroadcaster keyed by TEventKey for listeners to subscribe through.
/// </summary>
public interface IListenable<TEventKey>
{
  EventBroadcaster<TEventKey> Broadcaster { get; }
}
