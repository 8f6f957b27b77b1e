using GameAnalyticsSDK;
using GameAnalyticsSDK.Setup;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>    
    /// This class is used to send design events
    /// </summary>   
    public static class GA_Design
    {
        #region Public Methods

        #region Events

        /// <summary>
        /// Create new design event with event name and event value
        /// </summary>
        /// <param name="eventName">Event name</param>
        /// <param name="eventValue">Event value</param>
        public static void NewEvent(string eventName, float eventValue)
        {
            // The float converts to float?, so this call always takes the valued branch.
            CreateNewEvent(eventName, eventValue);
        }

        /// <summary>
        /// Create new design event with event name
        /// </summary>
        /// <param name="eventName">Event name</param>
        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName);
        }
        
        #endregion

        #endregion

        #region Private methods
        /// <summary>
        /// A null value selects the name-only call, so an event sent without a value is never sent
        /// as 0.
        /// </summary>
        private static void CreateNewEvent(string eventName, float? eventValue = null)
		{
			if (eventValue.HasValue)
			{
                GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
			}
			else
			{
                GA_Wrapper.AddDesignEvent(eventName);
			}
        }

        #endregion
    }
}
