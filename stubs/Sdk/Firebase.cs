// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics.LogEvent, its event-name constants and Parameter):
// each event is kept in StandIn.Sdk.Sent as "Firebase.LogEvent name key=value ...".
using System.Linq;
using StandIn;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventTutorialBegin = "tutorial_begin";
		public const string EventTutorialComplete = "tutorial_complete";
		public const string EventShare = "share";

		/// <summary>
		/// Here each LogEvent only records the event locally; the real SDK sends it to Firebase
		/// Analytics.
		/// </summary>
		public static void LogEvent(string name) => Sdk.Record("Firebase.LogEvent " + name);
		public static void LogEvent(string name, string parameterName, int parameterValue) => Sdk.Record($"Firebase.LogEvent {name} {parameterName}={parameterValue}");
		public static void LogEvent(string name, string parameterName, long parameterValue) => Sdk.Record($"Firebase.LogEvent {name} {parameterName}={parameterValue}");
		public static void LogEvent(string name, string parameterName, string parameterValue) => Sdk.Record($"Firebase.LogEvent {name} {parameterName}={parameterValue}");
		public static void LogEvent(string name, params Parameter[] parameters) => Sdk.Record(string.Join(" ", new[] { "Firebase.LogEvent", name }.Concat(parameters.Select(p => p.ToString()))));
	}

	/// <summary>An event parameter: a name and its value.</summary>
	public class Parameter
	{
		readonly string _Name;
		readonly object _Value;
		/// <summary>
		/// Only a long value is taken here; the real Parameter also takes string and double values.
		/// </summary>
		public Parameter(string parameterName, long parameterValue) { _Name = parameterName; _Value = parameterValue; }
		public override string ToString() => _Name + "=" + _Value;
	}
}
