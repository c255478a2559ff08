/*
 * Pauses the game by setting timeScale to 0 and opens the skip dialog. Yes shows an ad, resumes
 * time, records a skipped level and raises the GameController's UITriger flag. No just resumes.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkipLevelController : MonoBehaviour {
	
	public GameObject SkipLevelDialog;
	
	public void SkipLevel()
	{
		Time.timeScale=0;
		SkipLevelDialog.SetActive(true);	
	}
	
	
	public void skipLevelYesButton()
	{
		UnityAdsHelper.ShowAd();
		SkipLevelDialog.SetActive(false);
		Time.timeScale=1;
		PlayerPrefs.SetString ("gameover", "LevelSkipped");
		GameObject.Find("GameController").GetComponent<UITriger>().flag=true; 
		
	}
	
	public void skipLevelNoButton()
	{	Time.timeScale=1;
		SkipLevelDialog.SetActive(false);
	}
}
