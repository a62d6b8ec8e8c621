using System.Collections.Generic;
using System.Globalization;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Builds the game's analytics events from the names in Constants and sends them through
    /// GameServices.GetAnalytics(). Soft currency is reported as gold, hard currency as diamond.
    /// </summary>
    public static class AnalyticsUtils
    {
        /// <summary>
        /// Logs one UI action together with the screen it happened on, under the UI event name.
        /// </summary>
        public static void SendUIEvent(string action, string screen)
        {
            Send(Constants.Analytics.UI, new Dictionary<string, string> {
                { Constants.Analytics.TYPE, action },
                { Constants.Analytics.SCREEN, screen }
            });
        }

        /// <summary>
        /// Stage, stage index and commander level are read at the moment of the call.
        /// </summary>
        public static void SendStartEvent(string mode)
        {
            Send(Constants.Analytics.START, new Dictionary<string, string> {
                { Constants.Analytics.TYPE, mode },
                { Constants.Analytics.STAGE, Text(StageUtils.GetStage()) },
                { Constants.Analytics.STAGE_INDEX, Text(StageUtils.GetStageIndex()) },
                { Constants.Analytics.USER_LEVEL, Text(PlayerUtils.GetCommanderLevel()) }
            });
        }

        /// <summary>
        /// Reports how the stage ended with the statistics of the stage and the building levels.
        /// </summary>
        public static void SendEndEvent(string result)
        {
            // Every number goes through Text, so floats such as durations always use a dot, e.g.
            // 12.5 and never 12,5.
            var parameters = new Dictionary<string, string> {
                { Constants.Analytics.TYPE, result },
                { Constants.Analytics.STAGE, Text(StageUtils.GetStage()) },
                { Constants.Analytics.STAGE_INDEX, Text(StageUtils.GetStageIndex()) },
                { Constants.Analytics.USER_LEVEL, Text(PlayerUtils.GetCommanderLevel()) },
                { Constants.Analytics.DURATION, Text(StageUtils.GetStageTimeElapsed()) },
                { Constants.Analytics.AVG_ATTACK_DUR, Text(StageUtils.GetAverageAttackDuration()) },
                { Constants.Analytics.MAX_ATTACK_DUR, Text(StageUtils.GetMaxAttackDuration()) },
                { Constants.Analytics.MOVES_COUNT, Text(StageUtils.GetAttackCount()) },
                { Constants.Analytics.HIT_COUNT, Text(StageUtils.GetHitCount()) },
                { Constants.Analytics.FAST_FORWARD, Text(StageUtils.GetFastForwardUsed()) },
                { Constants.Analytics.CANCEL, Text(StageUtils.GetCancelAttackUsed()) },
                { Constants.Analytics.GOLD_EARNED, Text(StageUtils.GetGoldEarned()) },
                { Constants.Analytics.XP_EARNED, Text(StageUtils.GetXpEarned()) },
                { Constants.Analytics.GOLD_SPENT, Text(StageUtils.GetGoldSpend()) },
                { Constants.Analytics.DAMAGE_TAKEN, Text(StageUtils.GetDamageTaken()) },
                { Constants.Analytics.DAMAGE_DEALT, Text(StageUtils.GetDamageDealt()) },
                { Constants.Analytics.HEALTH_LEFT, Text(StageUtils.GetCommanderHealth()) },
                { Constants.Analytics.ENEMIES_KILLED, Text(StageUtils.GetEnemyKilled()) },
                { Constants.Analytics.DAMAGE_START, Text(StageUtils.GetInitialArmyDamage()) },
                { Constants.Analytics.DAMAGE_END, Text(StageUtils.GetFinalArmyDamage()) },
                { Constants.Analytics.LAST_WAVE, Text(StageUtils.GetLastWavePlayed()) },
                { Constants.Analytics.DEATH_WAVE, Text(StageUtils.GetDeathWave()) },
                { Constants.Analytics.WALL_LEVEL, Text(PlayerUtils.GetWallLevel()) },
                { Constants.Analytics.FORGE_LEVEL, Text(PlayerUtils.GetForgeLevel()) },
                { Constants.Analytics.BARRACKS_LEVEL, Text(PlayerUtils.GetBarracksLevel()) }
            };
            // Each power-up used is reported under its id with the number of uses.
            foreach (var powerUp in StageUtils.GetUsedPowerUps())
            {
                // This is indexer assignment, not Add: a power-up id equal to one of the keys
                // above overwrites that value instead of throwing.
                parameters[powerUp.Key] = Text(powerUp.Value);
            }
            Send(Constants.Analytics.ENDGAME, parameters);
        }

        /// <summary>
        /// item and itemLevel are optional and are left out of the event entirely when null, rather
        /// than sent empty. Here itemLevel is already text, unlike in the spend event.
        /// </summary>
        public static void SendEconEarnEvent(string source, int stage, Currency currency, int amount, string item = null, string itemLevel = null)
        {
            var parameters = new Dictionary<string, string> {
                { Constants.Analytics.TYPE, source },
                { Constants.Analytics.STAGE, Text(stage) },
                { Constants.Analytics.CURRENCY, CurrencyName(currency) },
                { Constants.Analytics.AMOUNT, Text(amount) }
            };
            if (item != null) parameters.Add(Constants.Analytics.ITEM, item);
            if (itemLevel != null) parameters.Add(Constants.Analytics.ITEM_LEVEL, itemLevel);
            Send(Constants.Analytics.ECON_EARN, parameters);
        }

        /// <summary>
        /// Unlike the earn event, item and level are always sent, and the level is converted with
        /// Text.
        /// </summary>
        public static void SendEconSpendEvent(string reason, string item, int itemLevel, Currency currency, int amount)
        {
            Send(Constants.Analytics.ECON_SPEND, new Dictionary<string, string> {
                { Constants.Analytics.TYPE, reason },
                { Constants.Analytics.ITEM, item },
                { Constants.Analytics.ITEM_LEVEL, Text(itemLevel) },
                { Constants.Analytics.CURRENCY, CurrencyName(currency) },
                { Constants.Analytics.AMOUNT, Text(amount) }
            });
        }

        /// <summary>
        /// The step goes under STEP, not TYPE. item is only added when given.
        /// </summary>
        public static void SendStoreFunnelEvent(string step, string screen, string item = null)
        {
            var parameters = new Dictionary<string, string> {
                { Constants.Analytics.STEP, step },
                { Constants.Analytics.SCREEN, screen }
            };
            if (item != null) parameters.Add(Constants.Analytics.ITEM, item);
            Send(Constants.Analytics.STORE_FUNNEL, parameters);
        }

        /// <summary>
        /// unitPlace is sent as its enum member name.
        /// </summary>
        public static void SendChestOpenEvent(string openedBy, int gold, int diamonds, int unitLevel, UnitType unitPlace)
        {
            Send(Constants.Analytics.CHEST, new Dictionary<string, string> {
                { Constants.Analytics.TYPE, openedBy },
                { Constants.Analytics.GOLD, Text(gold) },
                { Constants.Analytics.DIAMOND, Text(diamonds) },
                { Constants.Analytics.UNIT_LEVEL, Text(unitLevel) },
                { Constants.Analytics.UNIT_PLACE, unitPlace.ToString() }
            });
        }

        public static void SendTutorialEvent(int step)
        {
            Send(Constants.Analytics.TUTORIAL_FUNNEL, new Dictionary<string, string> {
                { Constants.Analytics.STEP, Text(step) }
            });
        }

        public static void SendLevelUpEvent(int level)
        {
            Send(Constants.Analytics.LEVEL_UP, new Dictionary<string, string> {
                { Constants.Analytics.LEVEL, Text(level) }
            });
        }

        /// <summary>
        /// Single exit point: every event here is handed to the analytics service with its
        /// dictionary as built.
        /// </summary>
        static void Send(string eventName, Dictionary<string, string> parameters)
        {
            GameServices.GetAnalytics().TrackEvent(eventName, parameters);
        }

        /// <summary>
        /// Any currency other than Hard is reported as gold.
        /// </summary>
        static string CurrencyName(Currency currency)
        {
            return currency == Currency.Hard ? Constants.Analytics.DIAMOND : Constants.Analytics.GOLD;
        }

        /// <summary>
        /// Invariant culture gives the same value the same text whatever the device locale.
        /// </summary>
        static string Text(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Default float formatting with invariant culture: 0.25f becomes "0.25" on every locale.
        /// </summary>
        static string Text(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
