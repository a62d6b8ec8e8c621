using System;
using System.Collections.Generic;

/// <summary>
/// Keeps listeners by event key and calls those of a key when it is broadcast.
/// </summary>
public class EventBroadcaster<TEventKey>
{
	readonly Dictionary<TEventKey, Action> listeners = new Dictionary<TEventKey, Action>();

	public void AddListener(TEventKey key, Action listener)
	{
		Action current;
		listeners.TryGetValue(key, out current);
		listeners[key] = current + listener;
	}

	public void RemoveListener(TEventKey key, Action listener)
	{
		Action current;
		if (listeners.TryGetValue(key, out current))
		{
			listeners[key] = current - listener;
		}
	}

	public void Broadcast(TEventKey key)
	{
		Action current;
		if (listeners.TryGetValue(key, out current) && current != null)
		{
			current();
		}
	}
}
