// Stand-in for the Unity Ads helper (not the ad service): it shows no ad and prints one line of what it was asked.
using UnityEngine;

public static class UnityAdsHelper
{
	public static void ShowAd()
	{
		Debug.Log("UnityAdsHelper: ShowAd");
	}
}
