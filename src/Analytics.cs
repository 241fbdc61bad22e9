/*
 * Collects analytics events for an online metrics service and fetches the daily scrolling infocast
 * text shown on the main menu. Initialization creates shared static attribute and metric tables,
 * and every event logged afterwards carries all of them. Events are sent only while a signed-in
 * player account exists. Infocast text flows from GetScrollText to RequestInfoCast to
 * ScrollTextResponse, which may fan out eight more requests whose replies CacheScrollText stores
 * per locale in the game state model, where a later call can read them when the online suite is
 * not initialized. FinishCurrentLevel records fallback choices at level end, and
 * ChoiceDescriptions holds per-episode tables describing each tracked choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OSuite;

public class DawnWelsalor : Welsalor
{
    private const string PlatformSteam = "Steam";
    private const string PlatformXbox = "xbox";
    private const string PlatformPs4 = "ps4";
    /// <summary>
    /// Key-value pairs copied onto every reported event. Created by InitAnalyticPlatformsInternal,
    /// so attributes added before then are dropped.
    /// </summary>
    protected static Dictionary<string, string> s_attributes;
    /// <summary>
    /// Numeric counterpart of s_attributes, copied onto every reported event after the string
    /// attributes.
    /// </summary>
    protected static Dictionary<string, double> s_metrics;
    /// <summary>
    /// Null until initialization replaces it with an empty table.
    /// </summary>
    public static Dictionary<string, Dictionary<string, bool>> friendsChoices = null;
    /// <summary>
    /// Checked together with the null check by both Add...ToEventLog methods, so they do nothing
    /// before initialization.
    /// </summary>
    static bool s_initialized;
    /// <summary>
    /// Language of the last infocast request, compared by GetScrollText to decide whether a new
    /// request is needed.
    /// </summary>
    static LanguageCode s_lastLanguage;

    /// <summary>
    /// Order matters here. The shared tables and the flag must exist before anything calls
    /// AddAttributeToEventLog or AddMetricToEventLog. ChoiceDescriptions.Init must also run here,
    /// because it fills the tables that the choice getters return.
    /// </summary>
    protected override void InitAnalyticPlatformsInternal()
    {
        OLSManager.Initialize();
        s_attributes = new Dictionary<string, string>();
        s_metrics = new Dictionary<string, double>();
        s_initialized = true;
        friendsChoices = new Dictionary<string, Dictionary<string, bool>>();
        ChoiceDescriptions.Init();

        // From here on, game state value changes are forwarded to
        // AnalyticsOnlineSuite.OnValueChanged.
        T_A6E913D1.Instance.m_gameStateManager.OnValueChange += AnalyticsOnlineSuite.OnValueChanged;
        // Storing the current language means the first GetScrollText in that same language sends
        // no request unless forceRefresh is true.
        s_lastLanguage = T_A7F32A9D.s_language;
    }

    /// <summary>
    /// Builds a metric named after the event and copies every stored attribute, then every stored
    /// metric, onto it as properties. It is then added and flushed at once, so each event is sent
    /// immediately rather than batched. If reporting is not allowed, the metric is built but
    /// discarded.
    /// </summary>
    protected override void LogEventInternal(string eventName)
    {

        OSuite.Metric metric = new OSuite.Metric(eventName);
        if (ShouldReportEventToOnlineSuite(eventName))
        {
            if (s_attributes != null && s_attributes.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in s_attributes)
                {
                    metric.SetProperty(pair.Key, pair.Value);
                }
            }

            if (s_metrics != null && s_metrics.Count > 0)
            {
                foreach (KeyValuePair<string, double> pair in s_metrics)
                {
                    metric.SetProperty(pair.Key, pair.Value);
                }
            }

            OSuite.OnlineSuite.Instance.MetricAppender.AddMetric(metric);
            OSuite.OnlineSuite.Instance.MetricAppender.Flush();
        }
    }

    public static bool ShouldReportEventToOnlineSuite(string eventName)
    {
        // Reporting needs three things in order: the suite is initialized, a player account
        // exists, and that account is signed in. Short-circuiting keeps IsSignedIn from being
        // called on a null account.
        if( !OSuite.OnlineSuite.Instance.IsInitialized()
            || OSuite.AuthenticationManager.Instance.PlayerAccount == null
            || !OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn() ) {
            return false;
        }

        return true;
    }

    protected override void ApplicationPauseInternal(bool isPaused)
    {
    }

    protected override void ApplicationFocusInternal(bool hasFocus)
    {
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate name and the empty catch swallows it, so the first
    /// value stored under a name is kept and later ones are silently ignored. A null name is
    /// dropped the same way.
    /// </summary>
    public static void AddAttributeToEventLog(string attributeName, string value)
    {
        try
        {
            if (s_attributes != null && s_initialized)
            {
                s_attributes.Add(attributeName, value);
            }
        }
        catch { }
    }

    /// <summary>
    /// Same rules as AddAttributeToEventLog: the call does nothing before initialization, and a
    /// repeated name keeps its first value.
    /// </summary>
    public static void AddMetricToEventLog(string metricName, double value)
    {
        try
        {
            if (s_metrics != null && s_initialized)
            {
                s_metrics.Add(metricName, value);
            }
        }
        catch { }
    }

    /// <summary>
    /// Sets MainMenu.ScrollingText from one of three sources, checked in order. When the network is
    /// offline it uses the localized default text. When the online suite is not initialized it uses
    /// the value cached in the game state model. Otherwise it sends a fresh server request. In the
    /// default text, the "[Network]" placeholder is replaced with the network string. When network
    /// functionality is blocked, nothing changes.
    /// </summary>
    public static void GetScrollText(bool forceRefresh)
    {
        if(T_745393DF.BlockNetworkFunctionality)
        {
            return;
        }

        LanguageCode languageCode = T_A7F32A9D.s_language;
        if (T_A6E913D1.Instance.m_networkManager.CurrentNetworkState == T_4CC5666A.NetworkState.Offline)
        {
            MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
            return;
        }

        if(!OnlineSuite.Instance.IsInitialized() )
        {
            string infoCastValue;
            // These three languages are stored under region-tagged keys; every other language uses
            // the lowercased enum name, as CacheScrollText stores it.
            if (languageCode == LanguageCode.PT)
            {
                infoCastValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetInfoCastValue("pt-BR", string.Empty);
            }
            else if (languageCode == LanguageCode.ES_MX)
            {
                infoCastValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetInfoCastValue("es-MX", string.Empty);
            }
            else if (languageCode == LanguageCode.ZH_HANS)
            {
                infoCastValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetInfoCastValue("zh-Hans", string.Empty);
            }
            else
            {
                infoCastValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetInfoCastValue(languageCode.ToString().ToLower(), string.Empty);
            }
            
            // An empty cache entry falls back to the localized default, so a locale that was never
            // cached still shows text.
            if (string.IsNullOrEmpty(infoCastValue))
            {
                MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
            }
            else
            {
                MainMenu.ScrollingText = infoCastValue;
            }

            return;
        }

        // Example: if French was the language of the last request and is still current, a call
        // with forceRefresh false returns here and the shown text stays. Switching to German, or
        // passing true, sends a new request.
        if (languageCode == s_lastLanguage && !forceRefresh)
        { 
            return;
        }

        // Updated before the request is sent, so a failed or unanswered request still counts as
        // made for this language.
        s_lastLanguage = languageCode;

        RequestInfoCast(languageCode, ScrollTextResponse);
    }

    /// <summary>
    /// Builds a "GetTodaysInfocast" service call carrying the current episode number, a locale and
    /// a digital flag, and passes the response to del. The locale strings match the cache keys read
    /// by GetScrollText; for example, LanguageCode.EN is sent as "en". When the suite is not
    /// initialized nothing is sent, so del never runs.
    /// </summary>
    private static void RequestInfoCast(LanguageCode languageCode, Action<OSuite.ResponseContext> del )
    {
        if(OnlineSuite.Instance.IsInitialized()) {
            try
            {
                OSuite.SvcOp svcOp = new OSuite.SvcOp("GetTodaysInfocast", del);
                svcOp.AddParameter("i16_episode", T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber.ToString());
                if (languageCode == LanguageCode.PT)
                {
                    svcOp.AddParameter("s_locale", "pt-BR");
                }
                else if (languageCode == LanguageCode.ES_MX)
                {
                    svcOp.AddParameter("s_locale", "es-MX");
                }
                else if (languageCode == LanguageCode.ZH_HANS)
                {
                    svcOp.AddParameter("s_locale", "zh-Hans");
                }
                else
                {
                    svcOp.AddParameter("s_locale", languageCode.ToString().ToLower());
                }
                svcOp.AddParameter("b_isDigital", "true");
                svcOp.Execute();
            }
            catch (Exception ex)
            {
                // Any exception while building or executing the call is logged and the default
                // text is shown instead. This holds for every caller, including the caching
                // requests.
                Debug.LogError("DawnWelsalor.GetScrollText failed due to an exception: " + ex.Message);
                Debug.LogError(ex.StackTrace);
                MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
            }
        }
    }

    /// <summary>
    /// Handles the reply to the visible request. It reads the text at
    /// Body[0].data.message.data.text, strips line feeds and carriage returns, shows it, then
    /// compares it with the cached value for the locale the server reported. Example: if the server
    /// returns "fr" text that differs from the cached "fr" value, all eight languages are requested
    /// again and each answer goes to CacheScrollText. If the texts match, no further requests go
    /// out.
    /// </summary>
    private static void ScrollTextResponse(OSuite.ResponseContext response)
    {
        // A null response or body ends the handler quietly, leaving the earlier text on screen.
        if (response == null || response.Body == null)
        {
            return;
        }

        try
        {
            // Any exception from here on is logged by the catch. Text that was already shown stays
            // on screen.
            string text = response.Body[0]["data"]["message"]["data"]["text"].ToString().Replace("\n", string.Empty).Replace("\r", string.Empty);
            string infoCastLocale = response.Body[0]["data"]["message"]["locale"].ToString();
            MainMenu.ScrollingText = text;

            string infoCastCachedLanguageValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetInfoCastValue(infoCastLocale, string.Empty);

            // Cache Values if need to
            if (!infoCastCachedLanguageValue.Equals(text))
            {
                RequestInfoCast(LanguageCode.EN, CacheScrollText);
                RequestInfoCast(LanguageCode.FR, CacheScrollText);
                RequestInfoCast(LanguageCode.DE, CacheScrollText);
                RequestInfoCast(LanguageCode.IT, CacheScrollText);
                RequestInfoCast(LanguageCode.ES, CacheScrollText);
                RequestInfoCast(LanguageCode.ES_MX, CacheScrollText);
                RequestInfoCast(LanguageCode.PT, CacheScrollText);
                RequestInfoCast(LanguageCode.ZH_HANS, CacheScrollText);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("DawnWelsalor.ScrollTextResponse failed due to an exception: " + ex.Message);
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Stores a reply's cleaned text in the game state model under the key GetScrollText reads for
    /// that locale. Seven locales are stored under their own name, and a reply reporting "pt_BR" is
    /// stored under "pt-BR". Any other locale string is ignored. A null response or body throws
    /// inside the try and is only logged.
    /// </summary>
    private static void CacheScrollText(OSuite.ResponseContext response)
    {
        try
        {
            string text = response.Body[0]["data"]["message"]["data"]["text"].ToString().Replace("\n", string.Empty).Replace("\r", string.Empty);
            string infoCastLocale = response.Body[0]["data"]["message"]["locale"].ToString();

            if (infoCastLocale.Equals("en"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("en", text);
            }
            else if (infoCastLocale.Equals("fr"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("fr", text);
            }
            else if (infoCastLocale.Equals("de"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("de", text);
            }
            else if (infoCastLocale.Equals("it"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("it", text);
            }
            else if (infoCastLocale.Equals("es"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("es", text);
            }
            else if (infoCastLocale.Equals("es-MX"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("es-MX", text);
            }
            else if (infoCastLocale.Equals("pt_BR"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("pt-BR", text);
            }
            else if (infoCastLocale.Equals("zh-Hans"))
            {
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().ModifyAddInfoCastValue("zh-Hans", text);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("DawnWelsalor.CacheScrollText failed due to an exception: " + ex.Message);
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Runs at level end and walks the loaded level's fallback entries. For each entry whose
    /// condition holds and whose variable name is non-empty, it adds that variable to the model's
    /// major or minor choice set if it is not already there. Each category is logged at most once
    /// after the loop, and only when something was added. Example: two new minor fallbacks and no
    /// major ones produce a single LogMinorChoices call.
    /// </summary>
    public static void FinishCurrentLevel()
    {
        bool hasMajorChanged = false;
        bool hasMinorChanged = false;

        // If any needed manager is missing, the fallback pass is skipped entirely and nothing is
        // logged.
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_levelManager != null && T_A6E913D1.Instance.m_gameDataManager != null && T_A6E913D1.Instance.m_gameStateManager != null)
        {
            JALVEVIA.T_D81BBCF4 levelData = T_A6E913D1.Instance.m_gameDataManager.GetLevelObjectFromLoadLevel(T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel);
            if (levelData != null)
            {
                foreach (JALVEVIA.T_AFB8A2FB fallback in levelData.analyticFallbackObjects)
                {
                    if (T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(fallback.fallbackCondition) &&
                        !string.IsNullOrEmpty(fallback.fallbackVariable))
                    {
                        GameStateModel model = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
                        if (model != null)
                        {
                            if (fallback.isMajorChoice)
                            {
                                if (!model.HasMajorChoice(fallback.fallbackVariable))
                                {
                                    model.AddMajorChoice(fallback.fallbackVariable);
                                    hasMajorChanged = true;
                                }
                            }
                            else if (!model.HasMinorChoice(fallback.fallbackVariable))
                            {
                                model.AddMinorChoice(fallback.fallbackVariable);
                                hasMinorChanged = true;
                            }
                        }
                    }
                }
            }
        }

        if (hasMajorChanged)
        {
            AnalyticsOnlineSuite.LogMajorChoices();
        }
        if (hasMinorChanged)
        {
            AnalyticsOnlineSuite.LogMinorChoices();
        }
    }
}

/// <summary>
/// Per-episode tables mapping a choice variable name to its possible outcome texts, with two to
/// five entries each. Episodes 1 and 2 use English sentences; episode 3 uses key-like identifiers
/// instead. Init must run before the getters, or they return null.
/// </summary>
public class ChoiceDescriptions
{
    public static Dictionary<string, string[]> m_e1MajorChoices;
    public static Dictionary<string, string[]> m_e1MinorChoices;

    public static Dictionary<string, string[]> m_e2MajorChoices;
    public static Dictionary<string, string[]> m_e2MinorChoices;

    public static Dictionary<string, string[]> m_e3MajorChoices;
    public static Dictionary<string, string[]> m_e3MinorChoices;

    public static Dictionary<string, string[]> m_e4MajorChoices;
    public static Dictionary<string, string[]> m_e4MinorChoices;

    /// <summary>
    /// Creates fresh tables on each call, so calling it again replaces them instead of throwing on
    /// duplicate keys.
    /// </summary>
    public static void Init()
    {
        m_e1MajorChoices = new Dictionary<string, string[]>();
        m_e1MajorChoices.Add("E1_S01B_STATS_ATTACKGUY", new string[] { "You Ran", "You Attacked" });
        m_e1MajorChoices.Add("E1_S02C_STATS_JOYCEHONEST", new string[] { "You were kind to Joyce", "You were mean to Joyce" });
        m_e1MajorChoices.Add("E1_S04A_STATS_NATHANSTANDUP", new string[] { "You stayed out of the fight", "You defended Nathan" });
        m_e1MajorChoices.Add("E1_S08_STATS_FRIENDSHIP", new string[] { "You told Rachel you are just friends", "You told Rachel you are more than just friends" });
        m_e1MinorChoices = new Dictionary<string, string[]>();
        m_e1MinorChoices.Add("E1_S01B_STATS_STEALMONEY", new string[] { "You didn't take the money", "You took the money" });
        m_e1MinorChoices.Add("E1_S01B_STATS_FRANKPOT", new string[] { "You didn't purchase pot from Frank", "You purchased pot from Frank" });
        m_e1MinorChoices.Add("E1_S02B_STATS_JOYCEBOOK", new string[] { "You didn't read Joyce's self-help book", "You read Joyce's self-help book" });
        m_e1MinorChoices.Add("E1_S02B_STATS_PHOTO", new string[] { "You didn't put the photo of William on the dresser", "You put the photo of William on the dresser" });
        m_e1MinorChoices.Add("E1_S02C_STATS_SLIPMONEY", new string[] { "You didn't slip money into Joyce's purse", "You slipped money into Joyce's purse" });
        m_e1MinorChoices.Add("E1_S04A_STATS_ELIOTPLAY", new string[] { "You told Eliot you wouldn’t go to the play with him", "You told Eliot you would go to the play with him" });
        m_e1MinorChoices.Add("E1_S04A_STATS_SKIPDEMO", new string[] { "You didn't listen to Skip's demo.", "You told Skip you liked his demo", "You told Skip his demo was just okay" });
        m_e1MinorChoices.Add("E1_S04A_STATS_PLAYRPG", new string[] { "You didn't play the table top game with Steph and Mikey", "You played the table top game with Steph and Mikey" });
        m_e1MinorChoices.Add("E1_S04A_STATS_HOMEWORK", new string[] { "You didn't sabotage Victoria's homework", "You sabotaged Victoria's homework" });
        m_e1MinorChoices.Add("E1_S04D_STATS_TRUELOVE", new string[] { "You told Rachel falling in love is stupid", "You told Rachel you believe in love" });
        m_e1MinorChoices.Add("E1_S05_STATS_MUSICSHARE", new string[] { "You didn't share earbuds with Rachel", "You shared earbuds with Rachel" });
        m_e1MinorChoices.Add("E1_S05_STATS_TRAINJUMP", new string[] { "You didn't jump out of the train", "You jumped out of the train" });

        m_e2MajorChoices = new Dictionary<string, string[]>();
        m_e2MajorChoices.Add("E2_S01A_STATS_TAKEBLAME", new string[] { "You took the blame for Rachel", "You went along with Rachel's story" });
        m_e2MajorChoices.Add("E2_S01D_STATS_COMPLYORREFUSE", new string[] { "You emptied your pockets at David's request", "You refused to empty your pockets" });
        m_e2MajorChoices.Add("E2_S04B_STATS_GIVEDAMONMONEY", new string[] { "You gave Damon the money", "You stayed with Mikey" });
        m_e2MajorChoices.Add("E2_S06_STATS_KISSTATTOOBRACELET", new string[] { "You asked Rachel for a kiss", "You asked Rachel to get a tattoo", "You asked Rachel to give you her bracelet" });
        m_e2MinorChoices = new Dictionary<string, string[]>();
        m_e2MinorChoices.Add("E2_S01D_STATS_ELIOTPLAY", new string[] { "You didn't talk to Eliot about the play", "You decided not to go to the play with Eliot", "You intended to go to the play with Eliot" });
        m_e2MinorChoices.Add("E2_S01D_STATS_STARTOVERWITHDAVID", new string[] { "You refused to start over", "You agreed to start over with David" });
        m_e2MinorChoices.Add("E2_S02A_STATS_SINGINGMAN", new string[] { "You didn't put the singing man on the dashboard of the truck", "You put the singing man on the dashboard of the truck" });
        m_e2MinorChoices.Add("E2_S03_STATS_PAYFRANKDEBT", new string[] { "You didn't pay off your debt to Frank", "You paid off your debt to Frank" });
        m_e2MinorChoices.Add("E2_S04A_STATS_RACHELSINGLE", new string[] { "You didn't tell Steph that Rachel was single", "You told Steph that Rachel was single" });
        m_e2MinorChoices.Add("E2_S04B_STATS_RETURNDREWSMONEY", new string[] { "You didn't return Drew's money", "You returned Drew's money" });
        m_e2MinorChoices.Add("E2_S05A_STATS_SAMANTHAADVICE", new string[] { "You didn't give Samantha advice", "You told Samantha to avoid Nathan", "You told Samantha to give Nathan space", "You told Samantha to help Nathan" });
        m_e2MinorChoices.Add("E2_S05A_STATS_VICTORIAPLAY", new string[] { "You talked Victoria into quitting the play", "You encouraged Victoria before the play", "You confronted Victoria before the play", "You tricked Victoria before the play" });
        m_e2MinorChoices.Add("E2_S06_STATS_RACHELTRIP", new string[] { "You told Rachel you'd like to go on a road trip", "You told Rachel you'd like to go to New York", "You told Rachel you'd like to go to Los Angeles" });
        m_e2MinorChoices.Add("E2_S07_STATS_JAMESATTACK", new string[] { "Rachel attacked James at dinner", "You attacked James at dinner" });

        m_e3MajorChoices = new Dictionary<string, string[]>();
        m_e3MajorChoices.Add("E3_S08_STATS_TELLRACHELTHETRUTH", new string[] { "E3_MAJOR_CHOICE0", "E3_MAJOR_CHOICE1" });
        m_e3MinorChoices = new Dictionary<string, string[]>();
        m_e3MinorChoices.Add("E3_S02A_STATS_WATEREDPLANT", new string[] { "E3_MINOR0_CHOICE0", "E3_MINOR0_CHOICE1" });
        m_e3MinorChoices.Add("E3_S02B_STATS_ACCEPTDAVIDPHOTO", new string[] { "E3_MINOR1_CHOICE0", "E3_MINOR1_CHOICE1" });
        m_e3MinorChoices.Add("E3_S03_STATS_BACKTALKSELF", new string[] { "E3_MINOR2_CHOICE0", "E3_MINOR2_CHOICE1" });
        m_e3MinorChoices.Add("E3_S03_STATS_DREWMONEY", new string[] { "E3_MINOR3_CHOICE0", "E3_MINOR3_CHOICE1", "E3_MINOR3_CHOICE2" , "E3_MINOR3_CHOICE3", "E3_MINOR3_CHOICE4"});
        m_e3MinorChoices.Add("E3_S04A_STATS_VISITNORTHBROTHERS", new string[] { "E3_MINOR4_CHOICE0", "E3_MINOR4_CHOICE1", "E3_MINOR4_CHOICE2", "E3_MINOR4_CHOICE3" });
        m_e3MinorChoices.Add("E3_S04A_STATS_DONATETOFIREFIGHTERS", new string[] { "E3_MINOR5_CHOICE0", "E3_MINOR5_CHOICE1", "E3_MINOR5_CHOICE2", "E3_MINOR5_CHOICE3" });
        m_e3MinorChoices.Add("E3_S05A_STATS_SNITCH", new string[] { "E3_MINOR6_CHOICE0", "E3_MINOR6_CHOICE1", "E3_MINOR6_CHOICE2" });
        m_e3MinorChoices.Add("E3_S07B_STATS_SERAMEETSRACHEL", new string[] { "E3_MINOR7_CHOICE0", "E3_MINOR7_CHOICE1" }); 
    }

    /// <summary>
    /// Episodes 1 and 2 get their own table. Every other episode number, including 0 or 4, falls
    /// back to the episode 3 table.
    /// </summary>
    public static Dictionary<string, string[]> GetCurrentMajorChoicesDict()
    {
        if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1)
        {
            return m_e1MajorChoices;
        }
        else if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 2)
        {
            return m_e2MajorChoices;
        }

        return m_e3MajorChoices;
    }

    /// <summary>
    /// Uses the same episode selection as GetCurrentMajorChoicesDict, but for minor choices.
    /// </summary>
    public static Dictionary<string, string[]> GetCurrentMinorChoicesDict()
    {
        if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1)
        {
            return m_e1MinorChoices;
        }
        else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 2)
        {
            return m_e2MinorChoices;
        }

        return m_e3MinorChoices;
    }
}
