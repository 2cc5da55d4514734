// Stand-ins for the attribution and analytics SDKs Init and the game call (AppsFlyer, Partytrack, IGAWorks, Tenjin):
// each call is kept in StandIn.Sdk.Sent and written to standard error, as a phone's log would show it.
// StandIn.Sdk.Later runs an SDK's answer on a later frame, as the phone's side would send it back.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Sdk
	{
		public static readonly List<string> Sent = new List<string>();
		static Sdk() { Engine.ResetStatics += () => { Sent.Clear(); _Runner = null; }; }
		public static void Record(string call)
		{
			Sent.Add(call);
			System.Console.Error.WriteLine("[sdk] " + call);
		}

		sealed class Runner : MonoBehaviour { }
		static Runner _Runner;

		/// <summary>Runs an answer on the next frame, or after the given unscaled seconds, on a hidden runner object.</summary>
		public static void Later(float seconds, Action answer)
		{
			if (!_Runner)
			{
				var go = new GameObject("~Sdk") { hideFlags = HideFlags.HideAndDontSave };
				Object.DontDestroyOnLoad(go);
				_Runner = go.AddComponent<Runner>();
			}
			_Runner.StartCoroutine(Wait(seconds, answer));
		}
		static IEnumerator Wait(float seconds, Action answer)
		{
			yield return null;
			if (seconds > 0) yield return new WaitForSecondsRealtime(seconds);
			answer();
		}
	}
}

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) => StandIn.Sdk.Record("AppsFlyer.setAppsFlyerKey " + key);
	public static void setAppID(string id) => StandIn.Sdk.Record("AppsFlyer.setAppID " + id);
	public static void init(string key) => StandIn.Sdk.Record("AppsFlyer.init " + key);
}

public static class Partytrack
{
	public static void start(int appId, string appKey) => StandIn.Sdk.Record("Partytrack.start " + appId);
}

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin() => StandIn.Sdk.Record("IGAWorks.InitPlugin");
		public static class Common
		{
			public static void startApplication() => StandIn.Sdk.Record("IGAWorks.startApplication");
			public static void startSession() => StandIn.Sdk.Record("IGAWorks.startSession");
		}
	}
}

public abstract class BaseTenjin : MonoBehaviour
{
	protected string apiKey;
	public void Init(string apiKey) { this.apiKey = apiKey; StandIn.Sdk.Record("Tenjin.Init " + apiKey); }
	public void Init(string apiKey, string sharedSecret) { this.apiKey = apiKey; StandIn.Sdk.Record("Tenjin.Init " + apiKey); }
	public void Connect() => StandIn.Sdk.Record("Tenjin.Connect");
	public void SendEvent(string eventName) => StandIn.Sdk.Record("Tenjin.SendEvent " + eventName);
}

public class AndroidTenjin : BaseTenjin { }
