/*
 * Counts down totalTime seconds from Start and shows minutes and seconds in timetext. When both
 * reach zero, records a loss and raises the GameController's UITriger flag. IncreaseTime pushes
 * the deadline back 8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour
{
	private int goalTime;    
	private int guiTime;     
	public int totalTime;    
	private int seconds = 90000;    
	private int minutes = 90000;    
	private string textTime;
	public Text timetext;
	public Text timergameover;
    // Use this for initialization  
    void Start()
    {
        goalTime = (int)Time.time + totalTime;
    }

    // Update is called once per frame  
    void Update()
    {
        guiTime = goalTime - (int)Time.time;

		minutes = guiTime / 60;
		seconds = guiTime % 60; 

		if (minutes == 0 && seconds == 0) {
			print ("who");
			PlayerPrefs.SetString ("gameover", "lose");
			GameObject.Find("GameController").GetComponent<UITriger>().flag=true;
						}
			// With 75 seconds left, the text reads 01:15.
			timetext.text="0"+minutes.ToString()+":"+seconds.ToString("00");    
    }

	public void IncreaseTime()
	{
		goalTime+=8;
	}
}
