/*
 * Declares send success and failure callbacks, buffer modes, analytics error kinds, buffer task
 * kinds, and the IBuffer contract. IBuffer accepts events, persists, kicks its queue and is
 * destroyed.
 */
using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics {
  public delegate void OnEventSendingSucceededHandler();
  public delegate void OnEventSendingFailedHandler(AnalyticsError error);

  public enum BufferType {
    SYNC,
    ASYNC,
    ASYNC_PARTITIONED
  }

  public enum AnalyticsError {
    NO_VALID_EVENTS,
    NETWORK_ERROR,
    INVALID_MESSAGE,
    TIMEOUT,
    SERVER_ERROR,
    DATABASE_UNAVAILABLE
  }

  public enum BufferTaskType {
    ADD,
    REMOVE_HEAD,
    PERSIST,
    SEND
  }

  public interface IBuffer {
    void Send( Event anEvent );
    void Persist();
    void KickQueue();
    void DestroyBuffer();
  }
}
