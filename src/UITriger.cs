using UnityEngine;

public class UITriger : MonoBehaviour {

	// Set when the level ends, by the timer running out or by a skipped level.
	public bool flag;
	// True until the start door has opened in this level.
	public static bool once1 = true;

	void Awake () {
		once1 = true;
	}
}
