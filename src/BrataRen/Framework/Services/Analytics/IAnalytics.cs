/*
 * Analytics provider contract for tracking named events and integer revenue, each with an optional
 * string dictionary.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using BrataRen.Framework.Logger;
using Logger = BrataRen.Framework.Logger.Logger;

namespace BrataRen.Framework.Services.Analytics {
  public interface IAnalytics : IProvider {
    /// <summary>
    /// Returns object, so callers must cast the result to whatever the implementation builds.
    /// </summary>
    object CreateServerRevenueEvent (string i_implementation, Int32 i_amount, Dictionary<string, string> i_parameters = null);
    void TrackRevenue (Int32 amount, Dictionary<string, string> parameters = null);
    void TrackEvent (string eventName, Dictionary<string, string> eventData = null);
  }
}
