namespace BrataRen.Framework.Services.Analytics {
  /// <summary>
  /// The name of the analytics configuration context and the keys of its entries.
  /// </summary>
  public static class AnalyticsServiceConstants {
    public const string CONTEXT_NAME = "analytics";
    public const string ENVIRONMENT = "environment";
    public const string APPLICATION_ID = "application_id";
    public const string ADJUST_APP_TOKEN = "adjust_app_token";
    public const string ADJUST_ATTRIBUTION_EVENT_TOKEN = "adjust_attribution_event_token";
    public const string ADJUST_REVENUE_EVENT_TOKEN = "adjust_revenue_event_token";
    public const string ADJUST_CUSTOM_EVENT_TOKEN_MAP = "adjust_custom_event_token_map";
  }
}
