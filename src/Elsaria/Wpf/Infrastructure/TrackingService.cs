/*
 * Holds the shared state and helpers for sending usage analytics hits. The static fields keep the
 * client id, screen resolution, screen name, user, session and application name for later hits to read. The
 * constants give the analytics endpoint, a query template and a property id. TimingTracker sends
 * start and end timing hits: it extends a query built by AppActions.BuildTrackingHitUrl and hands it to
 * AppActions.SendTrackingHit, discarding any failure so tracking never interrupts the caller. The
 * remaining nested classes are plain field holders for key/value pairs, events and options.
 */
using AppServices;
using System;
using System.Text;
using System.Windows;
using System.Web;
namespace Elsaria.Wpf.Infrastructure
{
    public static class TrackingService
    {
       
       /// <summary>
       /// These are shared mutable state: every caller reads and writes the same static values, so
       /// the last writer wins for all later hits.
       /// </summary>
       public static string ClientId=string.Empty;
       public static Size ScreenResolution=Size.Empty;
       public static string ScreenName=string.Empty;
       public static string UserName=string.Empty;
       public static string SessionName=string.Empty;
       public static string ApplicationName = "fidibowinapp";
       public static string Manufacturer=string.Empty;
       public static string Language=string.Empty;
       public static string AppVersion=string.Empty;
       #region Fields
        internal static readonly string AnalyticsEndpoint = Environment.GetEnvironmentVariable("ELSARIA_ANALYTICS_URL") ?? "https://www.google-analytics.com/collect";
        /// <summary>
        /// Query template with three string.Format slots, using Measurement Protocol names:
        /// protocol version 1, then tracking id, hit type and application name.
        /// </summary>
        internal static readonly string TrackingPayloadFormat = "v=1&tid={0}&t={1}&an={2}";
        internal static readonly string AnalyticsPropertyId = "UA-00000000-0";
        #endregion
        #region Methods
        /// <summary>
        /// Extension on string that percent-encodes the text as UTF-8. Non-ASCII text such as
        /// Persian becomes multi-byte escapes, and a space becomes "+".
        /// </summary>
        internal static string UrlEncode(this string data)
        {
            return HttpUtility.UrlEncode(data, Encoding.UTF8);
        }
        #endregion
        #region Nested Types
        [Serializable]
        internal sealed class TimingTracker
        {
            #region Static Fields
            /// <summary>
            /// A single shared instance; the class keeps no instance state, so every call behaves
            /// the same whichever instance is used.
            /// </summary>
            public static readonly TimingTracker Instance = new TimingTracker();
            public static Action TimingStartedHandler;
            public static Action TimingEndedHandler;
            #endregion
            #region Constructors
            public TimingTracker()
            {
            }
            #endregion
            #region Methods
            /// <summary>
            /// Builds a "timing" query, appends sc=start (the session-control parameter) and sends
            /// it. Any exception, including one thrown while building the query, is discarded, so a
            /// failed hit never reaches the caller.
            /// </summary>
            internal void SendTimingStart()
            {
                try
                {
                    string url = AppActions.BuildTrackingHitUrl("timing");
                    url += "&sc=start";
                    AppActions.SendTrackingHit(url);
                }
                catch
                {
                    // ignored
                }
            }

            /// <summary>
            /// Works like SendTimingStart but sends sc=end. The two calls are independent, and
            /// nothing here checks that a start came before an end.
            /// </summary>
            internal void SendTimingEnd()
            {
                try
                {
                    string url = AppActions.BuildTrackingHitUrl("timing");
                    url += "&sc=end";
                    AppActions.SendTrackingHit(url);
                }
                catch
                {
                   // ignored
                }
            }
            #endregion
        }

        internal sealed class TrackingPair
        {
            #region Fields
            public string Key;
            public string Value;
            #endregion
        }

        internal sealed class TrackingEvent
        {
            #region Fields
            public string Category;
            public string Action;
            public string Label;
            /// <summary>
            /// Integer value attached to the event; it stays 0 when never set.
            /// </summary>
            public int EventValue;
            #endregion
        }

        internal sealed class TrackingOptions
        {
            #region Fields
            public bool IsEnabled;
            public string Text;
            #endregion
        }
        #endregion
    }
}
