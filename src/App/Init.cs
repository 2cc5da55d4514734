/*
 * Startup script. Awake turns off Unity's logger for the whole app. Start sets up the tracking
 * SDKs, asks for notification permission through Plugins and loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityGame.App
{
	public class Init : MonoBehaviour
	{
		void Awake()
		{
			Debug.unityLogger.logEnabled = false;

		}

		void Start()
		{
			SetupSdk();
			Plugins.PermitNotification();

			SceneManager.LoadScene(1);

		}

		void SetupSdk()
		{
			// AppsFlyerSDK を初期化します。
			AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY");
			AppsFlyer.setAppID(Application.identifier);

			// Tracker セッション開始時間を設定
			AppsFlyer.init("APPSFLYER_DEV_KEY");



			// This SDK is started only when some network is reachable; the others in this method
			// start either way.
			if(Application.internetReachability != NetworkReachability.NotReachable){
				Partytrack.start (0, "PARTYTRACK_APP_KEY");
			}

			IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin ();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication ();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession ();

		
			var tenjin = Tenjin.getInstance("TENJIN_API_KEY");

			// Send session information to Tenjin
			tenjin.Connect();			
		}

	}
}
