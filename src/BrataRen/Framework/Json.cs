using Newtonsoft.Json;

namespace BrataRen.Framework {
  /// <summary>
  /// JSON through Newtonsoft. Objects with only a parameterised constructor, such as ChestState,
  /// are rebuilt through it, and DateTime values keep their kind, so a UTC time comes back as UTC.
  /// </summary>
  public static class Json {
    public static string Serialize (object value) {
      return JsonConvert.SerializeObject(value);
    }

    public static T Deserialize<T> (string json) {
      return JsonConvert.DeserializeObject<T>(json);
    }
  }
}
