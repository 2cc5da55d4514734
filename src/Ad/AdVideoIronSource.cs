/*
 * Wraps the ironSource SDK for rewarded videos. The first instance to wake initializes the SDK.
 * Start hooks the SDK events: a reward calls the callback stored by Show, and availability changes
 * feed a static ReactiveProperty exposed as StreamLoad. Show plays only when a video is available,
 * and Unity's pause state is passed on to the SDK.
 */
namespace UnityGame.Ad
{
    using System;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Events;

    public class AdVideoIronSource : MonoBehaviour
    {
        /// <summary>
        /// Starts false until the availability event first sets it.
        /// </summary>
        private static readonly ReactiveProperty<bool> _StreamLoad = new ReactiveProperty<bool>();

        public static IObservable<bool> StreamLoad { get { return _StreamLoad; } }

        /// <summary>
        /// Holds the callback from the latest successful Show. A later Show replaces it, and it
        /// stays set after the reward fires.
        /// </summary>
        private static UnityAction _CompleteCallback = null;

        private static AdVideoIronSource _Instance = null;

        private void Awake()
        {
            // One copy sets up the SDK and its events; a second one (its scene loaded again) goes.
            if (null != _Instance)
            {
                Destroy(this);
                return;
            }
            _Instance = this;
            IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER);
            IronSource.Agent.validateIntegration();
        }

        private void Start()
        {
            IronSourceEvents.onRewardedVideoAdRewardedEvent += (placement) =>
            {
                // The placement argument is ignored, so any reward event calls whatever callback
                // Show stored last.
                if (_CompleteCallback != null) _CompleteCallback();
            };

            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += (available) =>
            {
                _StreamLoad.Value = available;
            };
        }

        private void OnApplicationPause(bool isPaused)
        {
            IronSource.Agent.onApplicationPause(isPaused);
        }

        public static void Show(UnityAction cb)
        {
            // When no video is available nothing happens: the callback is neither stored nor
            // called.
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                _CompleteCallback = cb;
                IronSource.Agent.showRewardedVideo();
            }
        }
    }
}
