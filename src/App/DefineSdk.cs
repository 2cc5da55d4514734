/*
 * Groups app store, attribution and ad SDK identifiers and keys as const fields; being const,
 * their values are compiled into every assembly that references them.
 */
namespace UnityGame.App
{
    public class DefineSdk
    {
        #region AppStore

        public const string AppleId   = "YOUR_APPLE_APP_ID";
        
        #endregion

        #region PartyTrack
        
        public const int PartyTrackId    = 0;
        public const string PartyTrackKey  = "YOUR_PARTYTRACK_KEY";
        
        #endregion

        #region IronSource

        public const string AdIronSource = "YOUR_IRONSOURCE_APP_KEY";

        #endregion

        
        public const string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
        public const string TenjinApiKey    = "YOUR_TENJIN_API_KEY";
    }
}
