// Stand-in for the analytics back end (event collector and Adjust): each event is logged with its parameters.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics {
  /// <summary>
  /// Logs every event, revenue and server revenue event through Debug.Log instead of sending it.
  /// </summary>
  public class AnalyticsService : IAnalytics {
    public void Awake () {
    }

    public void Start () {
    }

    public void Destroy () {
    }

    public void TrackEvent (string eventName, Dictionary<string, string> eventData = null) {
      Debug.Log("[Analytics] " + new Event(EventType.EVENT, eventName, eventData));
    }

    public void TrackRevenue (Int32 amount, Dictionary<string, string> parameters = null) {
      Debug.Log("[Analytics] " + new Event(EventType.REVENUE, amount.ToString(), parameters));
    }

    /// <summary>
    /// The event is handed back for the caller to pass to its server; nothing is logged.
    /// </summary>
    public object CreateServerRevenueEvent (string i_implementation, Int32 i_amount, Dictionary<string, string> i_parameters = null) {
      var parameters = new Dictionary<string, string>(i_parameters ?? new Dictionary<string, string>());
      parameters["implementation"] = i_implementation;
      return new Event(EventType.SERVER_REVENUE, i_amount.ToString(), parameters);
    }
  }
}
