/*
 * Declares a bool predicate delegate and the A/B testing provider contract, with an entry event
 * and active-test queries.
 */
using System;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.ABTesting {
  public delegate bool TestEntryChecker();

  public interface IABTesting : IProvider {
    event TestEntryHandler OnEnterTest;

    bool hasActiveTest { get; }
    GABTest? activeTest { get; }

    bool CanRequestTest ();
    void RequestTest (Action completionCallback);
  }
}
