// Stand-ins for outside services that are not rebuilt here: the MoPub ad SDK, Google Analytics and
// the app store's billing. Each prints what it was asked to do.
using System;
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
	public static string _bannerAdUnitId = "banner-unit";
	public static string _interstitialOnStartId = "interstitial-unit";

	public static void initBanner(string adUnitId, MoPubAdPosition position) => Debug.Log($"Ads: banner {adUnitId} set up at {position}");
	public static void showBanner() => Debug.Log("Ads: banner shown");
	public static void loadAd(string adUnitId) => Debug.Log($"Ads: interstitial {adUnitId} loaded");
	public static void showAd(string adUnitId) => Debug.Log($"Ads: interstitial {adUnitId} shown");
}

public enum GameAnalytics_Views { E_MAIN_MENU_SCREEN }

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics();

	public void SendlogForView(GameAnalytics_Views view) => Debug.Log("Analytics: screen view " + view);
}

// The store answers unpaid: nothing is bought here, so the listener is never called.
public static class Store
{
	public static void Purchase(string productId, Action<string> onPaid) => Debug.Log($"Store: {productId} not paid");
}
