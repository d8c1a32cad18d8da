using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	const string Store = "https://play.google.com/store/apps/details?id=com.example.zones";
	readonly StringWriter log = new StringWriter();

	// The stand-in studio server, on a free loopback port with a copy of its list, reached through HTTP_PROXY.
	static GameTests()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var project = AppContext.BaseDirectory + "../../../../stubs/StudioServer";
		File.Copy(project + "/RateMeLinks.json", "RateMeLinks.json", true);
		var server = Process.Start("dotnet", $"run --project {project} -- {port} {Path.GetFullPath("RateMeLinks.json")}");
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill(true);
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
		for (int i = 0; i < 600; i++, Thread.Sleep(200))
			try { new TcpClient("127.0.0.1", port).Dispose(); break; } catch (SocketException) { }
	}

	public GameTests()
	{
		// xUnit makes a new instance for each test, so each log holds one test's output; the time
		// scale is reset because one test pauses it.
		Console.SetOut(log);
		Console.SetError(log);
		Time.timeScale = 1;
	}

	static void Start(params (string key, int value)[] prefs)
	{
		// Clearing first keeps progress saved by earlier tests from leaking in.
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Program.Start();
	}

	static void Play(params string[] commands) => Array.ForEach(commands, Program.Command);
	static GameObject Find(string zone, string child) => GameObject.Find(zone).transform.Find(child).gameObject;
	static string Text(string zone, string child) => Find(zone, child).GetComponent<Text>().text;
	static LevelButton[] LevelButtons() => GameObject.Find("Content").GetComponentsInChildren<LevelButton>();

	[Fact]
	public void ZoneCardsShowNameStarsAndLockState()
	{
		Start(("Zone1Stars", 7));
		Assert.Equal(("Zone1", "7 / 54", false), (Text("Zone1", "ZoneName"), Text("Zone1", "StarCount"), Find("Zone1", "UnlockNow").activeSelf));
		Assert.Equal(("0 / 54", true), (Text("Zone2", "StarCount"), Find("Zone2", "UnlockNow").activeSelf));
		Assert.Equal((" ? / ? ", "Coming Soon"), (Text("Zone3", "StarCount"), Find("Zone3", "UnlockNow").GetComponentInChildren<Text>().text));
	}

	[Fact]
	public void UnlockingAZoneShowsTheAdAndOpensItsOwnLevels()
	{
		Start(("Level8Unlocked", 1));
		Play("click Zone2");
		Assert.Contains("Ad shown: rewardedVideo", log.ToString());
		// The first click on the locked zone plays the rewarded ad and saves ZoneZone2 = 1; the
		// second click opens its levels, where level 8 is the only unlocked one.
		Assert.Equal((1, false), (PlayerPrefs.GetInt("ZoneZone2"), Find("Zone2", "UnlockNow").activeSelf));
		Play("click Zone2");
		Assert.Equal(new[] { true, false, true, true, true, true }, LevelButtons().Select(b => b.lockedSprite.activeSelf));
		Assert.Equal("8", LevelButtons()[1].GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void OpeningAZoneShowsLabelsLocksStarsAndSavesTheZoneTotal()
	{
		Start(("course1", 2), ("courseMax1", 3), ("course2", 5), ("courseMax2", 4), ("Level2Unlocked", 1));
		Play("click Zone3", "click Zone1");
		var buttons = LevelButtons();
		Assert.Equal(new[] { "1", "2" }, buttons.Select(b => b.GetComponentInChildren<Text>()).Where(t => t.enabled).Select(t => t.text));
		Assert.Equal(new[] { false, false, true, true, true, true }, buttons.Select(b => b.lockedSprite.activeSelf));
		// Counts the shown stars: inactive stars are skipped, and minus one drops the Stars
		// holder's own Transform. Here 3 + 2 gives the zone total of 5.
		Assert.Equal(new[] { 3, 2, 0, 0, 0, 0 }, buttons.Select(b => b.transform.Find("Stars").GetComponentsInChildren<Transform>().Length - 1));
		Assert.Equal(5, PlayerPrefs.GetInt("Zone1Stars"));
	}

	[Fact]
	public void OnlyAnUnlockedLevelLoads()
	{
		Start();
		Play("click Zone1");
		var loading = Object.FindObjectOfType<LevelSelectionManager>().loadingScreen;
		Play("click 2");
		Assert.Equal((false, true), (loading.activeSelf, GameObject.Find("LevelPanel") != null));
		Play("click 1");
		// loading stays readable after the scene change because DestroyImmediate only unlinks
		// objects; the earlier click on locked level 2 changed nothing.
		Assert.Equal((true, null, true), (loading.activeSelf, GameObject.Find("LevelPanel"), GameObject.Find("Obstacle") != null));
	}

	[Fact]
	public void ProgressIsKeptInThePlayerPrefsFile()
	{
		Start();
		var save = Singleton<SaveAndLoad>.Instance;
		save.SaveScore(3, 4);
		save.SaveScoreMax(3, 5);
		save.SetLevelUnlocked(2);
		Assert.Equal((4, 5), (save.GetScoreForLevel(3), save.GetScoreMaxForLevel(3)));
		// SetLevelUnlocked(2) writes Level3Unlocked, the key for the next level.
		Assert.Subset(File.ReadAllLines("PlayerPrefs.txt").ToHashSet(), new[] { "course3=4", "courseMax3=5", "Level3Unlocked=1" }.ToHashSet());
	}

	[Fact]
	public void LevelSpawnsCarsTurnsTheObstacleAndShowsNextAfterThreeSeconds()
	{
		Start();
		SceneManager.LoadScene("5");
		Play("wait 0");
		var obstacle = GameObject.Find("Obstacle").transform;
		var angle = obstacle.eulerAngles.x;
		// 1.25 s is 80 frames of 1/64 s, which turns the obstacle by 112.5 degrees; Next stays
		// hidden through the following 1.7 s and shows within 0.1 s more.
		Play("wait 1.25");
		var cars = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(2, cars.Length);
		Assert.All(cars, car => Assert.Contains(car.position.x, new[] { -4f, 4f }));
		Assert.Equal(angle + 90 * 1.25f, obstacle.eulerAngles.x);
		Play("wait 1.7");
		Assert.Null(GameObject.Find("Next"));
		Play("wait 0.1");
		Assert.NotNull(GameObject.Find("Next"));
	}

	[Fact]
	public void MoreGamesRateAndLater()
	{
		Start();
		GameConfig.setPaused(true);
		Play("click More Games", "click Rate", "click Later");
		Assert.Contains("MoreGamesClicked:1\nOpening URL https://play.google.com/store/apps/developer?id=Example+Studio\n", log.ToString());
		Assert.Contains("Clicked -- RateMeClicked\nOpening URL " + Store + "\n", log.ToString());
		Assert.Equal((1f, null), (Time.timeScale, GameObject.Find("RateMe")));
	}

	[Fact]
	public void RateMeTakesThisGameFromTheStudioListAndTheStudioStepAddsIt()
	{
		Start();
		Play("wait 0");
		var rate = Object.FindObjectOfType<RateMe>();
		Assert.Equal((Store, 4), (rate.rateMeURL, rate.triesBeforeShowing));
		var list = new GameObject("GameList").AddComponent<RateMe>();
		// DownloadInfo(true) takes the upload step, which appends this game with 3 plays before
		// showing and removes its own GameList object.
		list.StartCoroutine(list.DownloadInfo(true));
		Play("wait 0.1");
		var added = JsonUtility.FromJson<Games>(File.ReadAllText("RateMeLinks.json")).games.Last();
		Assert.Equal(("com.example.zones", Store, 3, null), (added.bundleID, added.rateMeURL, added.amountOfPlaysBeforeShowing, GameObject.Find("GameList")));
	}

	[Fact]
	public void WithTheServerDownRateMeKeepsItsInspectorValues()
	{
		var proxy = HttpClient.DefaultProxy;
		// Pointing the default proxy at an unreachable address makes the download fail; the
		// finally block restores it for later tests.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		try { Start(); Play("wait 0"); }
		finally { HttpClient.DefaultProxy = proxy; }
		var rate = Object.FindObjectOfType<RateMe>();
		Assert.Contains("Error From Server :: ", log.ToString());
		Assert.Equal((null, 5), (rate.rateMeURL, rate.triesBeforeShowing));
	}
}
