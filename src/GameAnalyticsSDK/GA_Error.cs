using GameAnalyticsSDK;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>    
    /// This class is used to send errors events
    /// </summary>   
    public static class GA_Error
    {
        /// <summary>
        /// Error severity can be used to categorize design problems of different severity
        /// </summary> 
        public enum GAErrorSeverity
        {
            /// <summary>
            /// Numbering starts at 1, so default(GAErrorSeverity), which is 0, matches no named
            /// severity.
            /// </summary>
            GAErrorSeverityDebug    = 1,
            GAErrorSeverityInfo     = 2,
            GAErrorSeverityWarning  = 3,
            GAErrorSeverityError    = 4,
            GAErrorSeverityCritical = 5
        };

        #region Methods
        /// <summary>
        /// Creates new error report
        /// </summary>
        /// <param name="severity">Error severity</param>
        /// <param name="message">Description of the error</param>
        public static void NewEvent(GAErrorSeverity severity, string message)
        {
            CreateNewEvent(severity, message);
        }

        /// <summary>
        /// Severity and message are handed to the wrapper exactly as received.
        /// </summary>
        private static void CreateNewEvent(GAErrorSeverity severity, string message)
        {
            GA_Wrapper.AddErrorEvent(severity, message);
        }
        #endregion
    }
}
