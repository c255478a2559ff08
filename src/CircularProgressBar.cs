using UnityEngine;
using UnityEngine.UI;


public class CircularProgressBar : MonoBehaviour {

	public Image circularSilder;
	public float time;
	// Use this for initialization
	private void OnEnable () {
		circularSilder.fillAmount = 0;
	}
	
	// Update is called once per frame
	private void Update () {

		// Full after time seconds, e.g. time 2; fillAmount clamps at one.
		circularSilder.fillAmount = circularSilder.fillAmount + Time.deltaTime / time;
	}
}
