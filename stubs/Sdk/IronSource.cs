// Stand-in for the IronSource ads SDK (IronSource.Agent, IronSourceEvents, IronSourceAdUnits, IronSourceBannerSize,
// IronSourceBannerPosition, IronSourcePlacement), the members the game calls: a rewarded video is always available
// (told on the frame after init), an interstitial is ready once loaded; one shown plays for AdSeconds of real time and
// then fires its events; banners only record shown/hidden. Every call is kept in StandIn.Sdk.Sent.
using System;
using System.Linq;
using StandIn;

public class IronSource
{
	/// <summary>How long a shown video or interstitial plays, in unscaled seconds.</summary>
	public const float AdSeconds = 1f;

	static IronSource _Agent;
	static IronSource() { Engine.ResetStatics += () => _Agent = null; }
	public static IronSource Agent => _Agent ?? (_Agent = new IronSource());

	bool _InterstitialReady;

	public void init(string appKey, params string[] adUnits)
	{
		Sdk.Record("IronSource.init " + appKey + " " + string.Join(",", adUnits));
		if (adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
			Sdk.Later(0, () => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
	}
	public void validateIntegration() => Sdk.Record("IronSource.validateIntegration");
	public void onApplicationPause(bool isPaused) => Sdk.Record("IronSource.onApplicationPause " + isPaused);

	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) => Sdk.Record("IronSource.loadBanner " + size + " " + position);
	public void displayBanner() => Sdk.Record("IronSource.displayBanner");
	public void hideBanner() => Sdk.Record("IronSource.hideBanner");

	public void loadInterstitial() { Sdk.Record("IronSource.loadInterstitial"); _InterstitialReady = true; }
	public bool isInterstitialReady() => _InterstitialReady;
	/// <summary>Shows the loaded interstitial; it closes after AdSeconds. Nothing is shown when none is loaded.</summary>
	public void showInterstitial()
	{
		Sdk.Record("IronSource.showInterstitial");
		if (!_InterstitialReady) return;
		_InterstitialReady = false;
		Sdk.Later(AdSeconds, IronSourceEvents.InterstitialAdClosed);
	}

	public bool isRewardedVideoAvailable() => true;
	/// <summary>Plays a video that is watched to the end: after AdSeconds it rewards, then closes.</summary>
	public void showRewardedVideo()
	{
		Sdk.Record("IronSource.showRewardedVideo");
		Sdk.Later(AdSeconds, () =>
		{
			IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement());
			IronSourceEvents.RewardedVideoAdClosed();
		});
	}
}

/// <summary>The SDK's callbacks; the stand-in raises them through the internal methods.</summary>
public static class IronSourceEvents
{
	static IronSourceEvents()
	{
		Engine.ResetStatics += () => { onInterstitialAdClosedEvent = null; onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdClosedEvent = null; onRewardedVideoAvailabilityChangedEvent = null; };
	}
	public static event Action onInterstitialAdClosedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

	internal static void InterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();
	internal static void RewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
	internal static void RewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
	internal static void RewardedVideoAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
	public const string BANNER = "banner";
}

/// <summary>Banner sizes, under the names the game uses (RECTANGLE_BANNER for the 300x250 rectangle).</summary>
public sealed class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
	public static readonly IronSourceBannerSize RECTANGLE_BANNER = new IronSourceBannerSize("RECTANGLE_BANNER");
	readonly string _Description;
	IronSourceBannerSize(string description) { _Description = description; }
	public override string ToString() => _Description;
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

/// <summary>The placement a reward is for; the game reads nothing from it.</summary>
public sealed class IronSourcePlacement { }
