/*
 * An asset created from the Biohazard/System menu that stores three integer lists and the ad popup
 * and interstitial interval and delay settings as serialized fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.App
{
    [CreateAssetMenu(menuName = "Biohazard/System")]
    public class DataSystem : DataBase
    {
        public List<int>        ReviewPlayCount;
        public List<int>        ReviewStageNo;
        public List<int>        ReviewMiddleBoss;
        public int              AdPopupInterval;
        public float            AdPopupDelay;
        public int              AdInterstitialInterval;
    }
}
