/*
 * Adds session start, logging, customer and profile attributes, and screen and event tagging to
 * the analytics contract, so one implementation serves both sets of calls.
 */
using System.Collections.Generic;
namespace BranoVex.Analytics
{
	public interface ILocalyticsService : IAnalyticsService
	{
		void startSession(string apiKey);
		/// <summary>
		/// Overload that also passes custom dimensions as a string array.
		/// </summary>
		void startSession(string apiKey, string[] customDimensions);
		void setLoggingEnabled(bool shouldEnable);
		void setCustomerData(string key, string value);
		void setProfileAttribute(string key, string value);
		void tagScreen(string screenName);
		void tagEvent(string eventName);
		void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes);
		/// <summary>
		/// Adds a list of report attributes and a long customer value increase to the tagged event.
		/// </summary>
		void tagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, string> attributes, List<string> reportAttributes, long customerValueIncrease);
	}
}
