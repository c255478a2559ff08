// Stand-in for the Google Analytics plug-in (not the plug-in itself): it prints one line of what it was asked.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalytics: LogScreen " + title);
	}
}
