// Stand-in for the game's native plugin bridge (the phone's side): density and scale 1; notifications, alerts and the
// review page are recorded in StandIn.Sdk.Sent; an alert waits for the device to answer it.
using UnityEngine;

public static class Plugins
{
	/// <summary>The alert on screen: the object and method its answer goes to (the start's device answers it).</summary>
	public static (string obj, string method)? PendingAlert;
	static Plugins() => StandIn.Engine.ResetStatics += () => PendingAlert = null;
	public static void PermitNotification() => StandIn.Sdk.Record("Plugins.PermitNotification");
	public static float GetDensity() => 1f;
	public static float GetScreenScale() => 1f;
	public static void SendLocalNotification(int type, int no, string title, string message, int sec) => StandIn.Sdk.Record($"Plugins.SendLocalNotification {no} {title}: {message} in {sec}");
	public static void CancelLocalNotification(int no) => StandIn.Sdk.Record("Plugins.CancelLocalNotification " + no);
	public static void ShowAlert(string title, string message, string cancel, string decide, string objectName, string method)
	{
		StandIn.Sdk.Record($"Plugins.ShowAlert {title}: {message}");
		PendingAlert = (objectName, method);
	}
	public static void ShowReviewPage(string appId) => StandIn.Sdk.Record("Plugins.ShowReviewPage " + appId);
}
