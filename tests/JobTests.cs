using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, then the branches they rest on, all through the example's commands.</summary>
public class JobTests
{
	/// <summary>
	/// Holds every Debug.Log line and every host line, such as "scene main menu", for the Contains
	/// asserts.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Engine.Reset();
		Console.SetOut(output);
	}

	static void Run(params string[] lines)
	{
		foreach (var line in lines) Program.Run(line);
	}

	/// <summary>
	/// Unlike the host's lookup, this also finds inactive objects, so Shown can report false. First
	/// throws when no object has the name.
	/// </summary>
	static GameObject Named(string name) => Engine.objects.First(o => o.name == name);
	static T Get<T>(string name) where T : Component => Named(name).GetComponent<T>();
	static bool Shown(string name) => Named(name).activeSelf;
	static string TimerText => Get<Text>("timetext").text;

	static void Near(Vector3 expected, Vector3 actual)
	{
		// The third argument is a precision of one decimal place, so values from the follow and
		// rotation math only need to be close.
		Assert.Equal(expected.x, actual.x, 1);
		Assert.Equal(expected.y, actual.y, 1);
		Assert.Equal(expected.z, actual.z, 1);
	}

	[Fact]
	public void SplashKeepsTheScreenOnAndLoadsTheMenuAfterFiveSeconds()
	{
		// 4.9 s is 245 frames, still short of five seconds, so the scene is still load. Another
		// 0.2 s passes five seconds.
		Run("scene load", "wait 4.9");
		Assert.Contains("LogScreen load", output.ToString());
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal("load", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("main menu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectionOpensWithTheUnlockedLevels()
	{
		// The unlock key starts with the mode, 0 here because mod is unset. One frame runs Start,
		// after which Level3 should be clickable and Level4 not.
		Run("pref 0UnlockedLevel 3", "scene LevelSelection", "wait 0.02");
		Assert.Contains("LogScreen Levelselection", output.ToString());
		Assert.Equal("str", Get<CanvasLS>("Canvas").strr.name);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal(3, PlayerPrefs.GetInt("0UnlockedLevel"));
		Assert.True(Get<Button>("Level3").interactable);
		Assert.False(Get<Button>("Level4").interactable);
	}

	[Fact]
	public void PickingALevelEnlargesItAndShrinksThePreviousPick()
	{
		Run("pref 0UnlockedLevel 3", "scene LevelSelection", "wait 0.02", "click Level2", "click Level3");
		Assert.Equal(1f, Named("Level2").transform.localScale.x);
		Assert.Equal(1.2f, Named("Level3").transform.localScale.x);
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Assert.Contains("PlayOneShot str", output.ToString());
	}

	[Fact]
	public void TruckZeroGoesOnToTheLevels()
	{
		// The car command sets the pick directly. ContainsKey shows that selectedTruck was
		// written, and not just read back as the default 0.
		Run("scene LevelSelection", "wait 0.02", "car 0", "click GO");
		Assert.Equal(0, PlayerPrefs.GetInt("selectedTruck"));
		Assert.True(Engine.prefs.ContainsKey("selectedTruck"));
		Assert.False(Shown("vehicle3") || Shown("vehiclespec3"));
		Assert.True(Shown("levels"));
	}

	[Fact]
	public void PlayLoadsTheModesLevelAtOnce()
	{
		// With mode 1 and level 2 picked, the test expects the level scene named 1Level2 right
		// away, with no wait.
		Run("pref mod 1", "pref 1UnlockedLevel 2", "scene LevelSelection", "wait 0.02", "click Level2", "click GOO");
		Assert.Equal("1Level2", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeLoadsTheMenuTwoSecondsLater()
	{
		// Escape is held for one frame. After 1.9 s the loading panel is up but the scene is
		// unchanged, and 0.1 s more reaches two seconds.
		Run("scene LevelSelection", "wait 0.02", "key Escape", "wait 1.9");
		Assert.True(Shown("loading"));
		Run("wait 0.1");
		Assert.Equal("main menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("GOBack", "LevelSelection")]
	[InlineData("GOVehicle", "LevelSelection")]
	[InlineData("GOBackMenu", "main menu")]
	public void BackButtonsLoadTheirScenes(string button, string scene)
	{
		// Checks for the "scene …" line that LoadAsked prints when it carries out a load request.
		Run("scene LevelSelection", "wait 0.02", "click " + button);
		Assert.Contains("scene " + scene, output.ToString());
	}

	[Fact]
	public void FreeCashPopupOpensClosesAndPaysOut()
	{
		Run("pref freeCash 5", "scene LevelSelection", "wait 0.02", "click Showcashdialog");
		Assert.True(Shown("cashdialog"));
		Run("click Showcashdialogcancel");
		Assert.False(Shown("cashdialog"));
		Run("click Showcashdialog", "click AddCashButton");
		Assert.Equal(1, PlayerPrefs.GetInt("FreeCashAdds"));
		Assert.Equal(0, PlayerPrefs.GetInt("freeCash"));
		Assert.Contains("ShowAd", output.ToString());
		Assert.False(Shown("cashdialog"));
	}

	[Fact]
	public void SkippingALevelPausesThenEndsIt()
	{
		Run("scene 0Level1", "wait 0.02", "click SkipLevel");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("SkipLevelDialog"));
		Run("click skipLevelYesButton");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("SkipLevelDialog"));
		Assert.Contains("ShowAd", output.ToString());
		Assert.Equal("LevelSkipped", PlayerPrefs.GetString("gameover"));
		Assert.True(Get<UITriger>("GameController").flag);
	}

	[Fact]
	public void TheTimerCountsDownAndIncreaseTimeAddsEightSeconds()
	{
		// 50 frames make one second, so 90 becomes 89, shown as 01:29. IncreaseTime plus one frame
		// gives 97 seconds, 01:37.
		Run("scene 0Level1", "wait 1");
		Assert.Equal("01:29", TimerText);
		Run("click IncreaseTime", "wait 0.02");
		Assert.Equal("01:37", TimerText);
	}

	[Fact]
	public void TheStartDoorOpensForTheTruck()
	{
		Run("scene 0Level1", "wait 0.02", "enter doorstartTrigger truck0");
		Assert.True(Get<Animation>("doorstart").isPlaying);
		Assert.False(Get<Collider>("doorLeft").enabled || Get<Collider>("doorRight").enabled);
	}

	[Fact]
	public void TheEndDoorOpensOnEveryTruckEntry()
	{
		// Split gives one more piece than there are matches, so subtracting 1 counts the two Play
		// lines.
		Run("scene 0Level1", "wait 0.02", "enter doorendTrigger truck0", "enter doorendTrigger truck0");
		Assert.Equal(2, output.ToString().Split("doorend: Animation.Play").Length - 1);
	}

	[Fact]
	public void TheCameraShowsTheSavedTruckAndFollowsItDamped()
	{
		Run("pref selectedTruck 2", "scene 0Level1");
		Assert.True(Shown("truck2"));
		Assert.False(Shown("truck0"));
		var camera = Get<smoothfollow>("Camera");
		Assert.Same(Named("truck2").transform.GetChild(0), camera.target);
		// A yaw of 90 points the truck along +x. The settled camera at (-10, 5, 0) looks at the
		// origin with a pitch of atan(5/10), about 26.6 degrees.
		Run("move truck2 0 0 0 90", "wait 0.02");
		Assert.Equal(0.2f, camera.transform.position.y, 3);
		Run("wait 10");
		Near(new Vector3(-10, 5, 0), camera.transform.position);
		Near(new Vector3(26.6f, 90, 0), camera.transform.eulerAngles);
	}

	[Fact]
	public void TheMinimapDotStaysAboveTheTruck()
	{
		Run("scene 0Level1", "move truck0 5 3 7 30", "wait 0.02");
		Near(new Vector3(5, 1100, 7), Named("playerDot").transform.position);
		Near(new Vector3(90, 300, 0), Named("playerDot").transform.eulerAngles);
	}

	[Fact]
	public void SetPosXZeroesTheLocalYaw()
	{
		Run("scene 0Level1");
		Named("SetPosX").transform.localEulerAngles = new Vector3(10, 45, 20);
		Run("wait 0.02");
		Near(new Vector3(10, 0, 20), Named("SetPosX").transform.localEulerAngles);
	}

	[Fact]
	public void TrafficDrivesAndSteersTowardItsWaypoint()
	{
		// 0.2 s is ten frames. At speed 10 the car covers at most 2 units, mostly along z because
		// it starts facing forward.
		Run("scene 0Level1", "wait 0.2");
		var car = Named("TrafficCar").transform;
		Assert.InRange(car.position.z, 1.9f, 2f);
		Assert.Equal(0.4f * 180 / MathF.PI, car.eulerAngles.y, 1);
		Assert.Equal(72f, Named("wheel1").transform.localEulerAngles.x, 1);
	}

	[Fact]
	public void TheProgressFillsOverItsTime()
	{
		// With time 2, one second fills the bar halfway.
		Run("scene 0Level1", "wait 1");
		Assert.Equal(0.5f, Get<Image>("CircularProgressBar").fillAmount, 3);
	}

	[Fact]
	public void UnlockedLevelIsSeededOnlyWhenZero()
	{
		// Mode 2 has no unlocked-level pref, so it reads 0. The test expects it seeded to 1, so
		// Level2 stays locked and unpicked.
		Run("pref mod 2", "scene LevelSelection", "wait 0.02", "click Level2");
		Assert.Equal(1, PlayerPrefs.GetInt("2UnlockedLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal(1f, Named("Level2").transform.localScale.x);
	}

	[Fact]
	public void ALockedTruckOpensTheLockDialogUntilItIsBought()
	{
		Run("scene LevelSelection", "wait 0.02", "car 1", "click GO");
		Assert.True(Shown("vehicalLock"));
		Assert.False(Shown("levels"));
		Run("click OK");
		Assert.False(Shown("vehicalLock"));
		Run("pref truck1 1", "click GO");
		Assert.Equal(1, PlayerPrefs.GetInt("selectedTruck"));
		Assert.True(Shown("levels"));
	}

	[Fact]
	public void TheStartDoorOpensOnceALevelAndOnlyForTrucks()
	{
		// TrafficCar is not a truck, so the door stays shut. isPlaying is reset by hand so the
		// second truck entry can show whether Play ran again. 0Level2 builds a new GameController,
		// whose Awake sets once1 back to true.
		Run("scene 0Level1", "wait 0.02", "enter doorstartTrigger TrafficCar");
		Assert.False(Get<Animation>("doorstart").isPlaying);
		Run("enter doorstartTrigger truck0");
		Get<Animation>("doorstart").isPlaying = false;
		Run("enter doorstartTrigger truck0");
		Assert.False(Get<Animation>("doorstart").isPlaying);
		Run("scene 0Level2", "wait 0.02", "enter doorstartTrigger truck0");
		Assert.True(Get<Animation>("doorstart").isPlaying);
	}

	[Fact]
	public void TheTimerStandsStillWhilePausedAndLosesAtZero()
	{
		// While the dialog pauses the game, timeScale 0 makes deltaTime 0 and Time.time stands
		// still, so five seconds change nothing. Then 88.9 s leaves 0.1 s, shown as 00:01, and the
		// next 0.1 s reaches zero.
		Run("scene 0Level1", "wait 1", "click SkipLevel", "wait 5");
		Assert.Equal("01:29", TimerText);
		Run("click skipLevelNoButton", "wait 88.9");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("SkipLevelDialog"));
		Assert.Equal("00:01", TimerText);
		Assert.False(Get<UITriger>("GameController").flag);
		Run("wait 0.1");
		Assert.Equal("00:00", TimerText);
		Assert.Equal("lose", PlayerPrefs.GetString("gameover"));
		Assert.True(Get<UITriger>("GameController").flag);
	}

	[Fact]
	public void TrafficStartsOverAfterItsLastWaypointAndShowsTheRestLater()
	{
		// After the last waypoint the index returns to 0. way1 is shown again at once, and way2
		// and way3 only after three seconds.
		Run("scene 0Level1", "wait 0.02", "enter TrafficCar way1");
		Assert.False(Shown("way1"));
		Assert.Equal(1, Get<Traffic>("TrafficCar").i);
		Run("enter TrafficCar way2", "enter TrafficCar way3");
		Assert.Equal(0, Get<Traffic>("TrafficCar").i);
		Assert.True(Shown("way1"));
		Run("wait 2.9");
		Assert.False(Shown("way2") || Shown("way3"));
		Run("wait 0.1");
		Assert.True(Shown("way2") && Shown("way3"));
	}

	[Fact]
	public void TheProgressStopsAtOneAndEmptiesWhenEnabledAgain()
	{
		// 2.5 s is past the bar's 2 s. Image clamps the fill to 1. Hiding and showing the bar
		// again runs OnEnable through SetActive, which the test expects to empty it.
		Run("scene 0Level1", "wait 2.5");
		Assert.Equal(1f, Get<Image>("CircularProgressBar").fillAmount);
		Named("CircularProgressBar").SetActive(false);
		Named("CircularProgressBar").SetActive(true);
		Assert.Equal(0f, Get<Image>("CircularProgressBar").fillAmount);
	}
}
