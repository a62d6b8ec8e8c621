// Stand-in for the A/B-test server: it answers on a later frame that no test is running for this user.
using System;
using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.UserService;
using UnityEngine;

namespace BrataRen.Framework.ConfigABTest {
  /// <summary>
  /// Making one starts the request. The answer comes through onSuccess, never during the
  /// constructor, with ConfigABTestUtil saying, unless a test set otherwise, that no test runs and
  /// there is no config data.
  /// </summary>
  public class ConfigABTestProvider {
    /// <summary>
    /// For tests only, read when the answer comes: config data makes it a running test with that
    /// data, under the test's key and variant key; an error makes it a failure.
    /// </summary>
    public static Dictionary<string, object> testConfigData;
    public static string testKey, testVariantKey;
    public static Exception testError;

    public ConfigABTestProvider (ConfigABTestConfig config, IUserService userService, IDataStore dataStore, Action onSuccess, Action<Exception> onFail, Action<float> onProgress) {
      SceneAttachment.AttachCoroutine(Answer(config, userService.GetUserID(), onSuccess, onFail, onProgress));
    }

    IEnumerator Answer (ConfigABTestConfig config, string userId, Action onSuccess, Action<Exception> onFail, Action<float> onProgress) {
      yield return null;
      if (testError != null) {
        onFail(testError);
        yield break;
      }
      bool testing = testConfigData != null;
      Debug.Log("[ABTest] " + config.requestType + " for user " + userId + " of " + config.appId + (testing ? ": test running" : ": no test running"));
      ConfigABTestUtil.SetResult(testing, testing ? testConfigData : new Dictionary<string, object>(), testing ? testKey : null, testing ? testVariantKey : null);
      onProgress(1f);
      onSuccess();
    }
  }
}
