using UnityEngine;
using System.Collections;

public class load : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GoogleAnalytics.instance.LogScreen ("load");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		StartCoroutine("Loadit");
	}

	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator Loadit()
	{
		// The splash shows for five seconds of scaled game time before the menu scene loads.
		yield return new WaitForSeconds(5);
		Application.LoadLevel("main menu");
	}
}
