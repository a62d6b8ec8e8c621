/*
 * Registers two named data contexts at startup. The first holds analytics settings: a production
 * environment, the application and Adjust tokens, and an empty custom event token map. The second,
 * "game_context", holds the store data. Each chain opens with Create, puts key-value pairs between
 * BeginContext and EndContext, then closes.
 */
using BrataRen.Framework.Context;
using System.Collections.Generic;
using BrataRen.ALDATIA;
using UnityEngine;
using BrataRen.Framework.Services.Analytics;

public static class ContextInitializer
{
    public static void Initialize()
    {
        ContextBuilder.Create()
            .BeginContext(AnalyticsServiceConstants.CONTEXT_NAME)
                .PutData(AnalyticsServiceConstants.ENVIRONMENT, Environment.Production)
                .PutData(AnalyticsServiceConstants.APPLICATION_ID, "YOUR_APPLICATION_ID")
                .PutData(AnalyticsServiceConstants.ADJUST_APP_TOKEN, "YOUR_ADJUST_APP_TOKEN")
                .PutData(AnalyticsServiceConstants.ADJUST_ATTRIBUTION_EVENT_TOKEN, "...")
                .PutData(AnalyticsServiceConstants.ADJUST_REVENUE_EVENT_TOKEN, "...")
                .PutData(AnalyticsServiceConstants.ADJUST_CUSTOM_EVENT_TOKEN_MAP, new Dictionary<string, string>())
            .EndContext();
        
        ContextBuilder.Create()
            .BeginContext("game_context")
                .PutData("store_data", StoreFactory.LoadAll())
            .EndContext();
    }
}
