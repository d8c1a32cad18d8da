// The host's part, which Unity does in the real game: builds the scenes with the Inspector values
// the scripts look up, loads "Menu" and passes the player's commands: click X, wait S, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;) Command(line);
	}

	/// <summary>
	/// Registers a builder for each scene name: Menu, plus the levels "1" to "12", which all use
	/// Level. It then queues Menu. RunFrames(0) still runs one frame, since it always runs at least
	/// one, and that frame builds the menu and calls the first Start methods.
	/// </summary>
	public static void Start()
	{
		Application.identifier = "com.example.zones";
		SceneManager.BuildSettings["Menu"] = Menu;
		for (int i = 1; i <= 12; i++) SceneManager.BuildSettings[i.ToString()] = Level;
		SceneManager.LoadScene("Menu");
		Time.RunFrames(0);
	}

	public static void Command(string line)
	{
		// Split(' ', 2) keeps the rest of the line as one argument, so "click More Games" gives
		// the label "More Games"; words other than click, wait and show are ignored.
		var words = line.Trim().Split(' ', 2);
		if (words[0] == "click") Click(words[1]);
		else if (words[0] == "wait") Time.RunFrames(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "show") foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 0);
	}

	static void Click(string label)
	{
		// Only buttons on objects active in the hierarchy are found. A button matches by its
		// object's name or by any Text under it, and the first match wins.
		var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == label || b.GetComponentsInChildren<Text>().Any(t => t.text == label));
		if (button == null) Console.WriteLine("No active button reads " + label);
		button?.onClick.Invoke();
		Time.RunFrames(0); // as the engine would before the next input
	}

	static void Show(Transform t, int depth)
	{
		var text = t.GetComponent<Text>();
		// Prints one line per object, indented two spaces per level: the name, the text in quotes
		// when an enabled Text is present, then world position and Euler angles.
		Console.WriteLine(new string(' ', 2 * depth) + t.name + (text != null && text.enabled ? " \"" + text.text + "\" " : " ") + t.position + " " + t.eulerAngles);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1);
	}

	static GameObject Make(string name, GameObject parent, string text = null, UnityAction onClick = null)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent?.transform);
		if (text != null) go.AddComponent<Text>().text = text;
		if (onClick != null) go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	static void Menu()
	{
		var panel = Make("LevelPanel", null);
		panel.SetActive(false);
		Make("Content", panel);
		var levels = panel.AddComponent<LevelSelectionManager>();
		panel.AddComponent<StarScoreManager>();
		levels.loadingScreen = Make("LoadingScreen", panel, "Loading...");
		levels.loadingScreen.SetActive(false);
		var prefabs = Make("Prefabs", null);
		// The inactive Prefabs holder keeps the level button template out of searches and Find;
		// clones made from it are roots and so start active.
		prefabs.SetActive(false);
		var button = levels.LevelButton = Make("LevelButton", prefabs);
		button.AddComponent<Button>();
		Make("Text", button, "1");
		button.AddComponent<LevelButton>().lockedSprite = Make("Lock", button);
		var stars = Make("Stars", button);
		stars.tag = "Stars";
		for (int i = 1; i <= 3; i++) Make("Star" + i, stars).SetActive(false);

		var zones = Make("ZoneSelectionUI", null);
		// In the tests, Zone1 and Zone2 each show six level buttons, with Zone2 starting at level
		// 7; Zone3 has an empty range and is marked coming soon.
		Zone(zones, levels, "Zone1", 0, 6, false);
		Zone(zones, levels, "Zone2", 6, 12, false);
		Zone(zones, levels, "Zone3", 0, 0, true);

		var rate = Make("RateMe", null).AddComponent<RateMe>();
		// This is the Inspector value that RateMe keeps when the studio list cannot be downloaded;
		// the list itself gives 4 for this game.
		rate.triesBeforeShowing = 5;
		Make("Rate", rate.gameObject, "Rate", rate.RateMyGame);
		Make("Later", rate.gameObject, "Later", rate.RateMeLater);
		var moreGames = Make("MoreGames", null, "More Games");
		moreGames.AddComponent<Button>().onClick.AddListener(moreGames.AddComponent<MoreGames>().ClickedMoreGames);
		// Passing the type to the constructor adds and wakes SaveAndLoad at once, and
		// Singleton<SaveAndLoad>.Instance later finds this object.
		new GameObject("SaveAndLoad", typeof(SaveAndLoad));
	}

	static void Zone(GameObject parent, LevelSelectionManager levels, string name, int from, int to, bool comingSoon)
	{
		var card = Make(name, parent);
		// UnlockZone is added before the card's children exist, so they are in place by its Start
		// in the next frame.
		var zone = card.AddComponent<UnlockZone>();
		zone.zoneName = name;
		zone.levelSelection = levels;
		zone.LevelFrom = from;
		zone.LevelTo = to;
		zone.comingSoon = comingSoon;
		zone.zoneImage = new Sprite();
		card.AddComponent<Button>().onClick.AddListener(zone.OpenZone);
		Make("Text", Make("UnlockNow", card, null, zone.OpenZone), "Unlock");
		Make("StarCount", card, "");
		Make("LevelIcon", card).AddComponent<Image>();
		Make("ZoneName", card, "");
	}

	static void Level()
	{
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var generator = new GameObject("CarObstacleGenerator").AddComponent<CarObstacleGenerator>();
		generator.cars = new[] { new GameObject("Car1"), new GameObject("Car2") };
		generator.StartPos = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			generator.cars[i].transform.SetParent(prefabs.transform);
			generator.StartPos[i] = new GameObject("Start" + (i + 1)).transform;
			// Start points sit at x = 8i - 4: -4 for i = 0 and 4 for i = 1, both at z 20 and
			// turned 180 degrees about y.
			generator.StartPos[i].position = new Vector3(8 * i - 4, 0, 20);
			generator.StartPos[i].eulerAngles = new Vector3(0, 180, 0);
		}
		var obstacle = new GameObject("Obstacle").AddComponent<Rotate>();
		obstacle.rotationObject = obstacle.gameObject;
		obstacle.speed = 90;
		var canvas = Make("Canvas", null);
		var next = Make("Next", canvas, "Next");
		next.SetActive(false);
		canvas.AddComponent<EnableNextButton>().nextButton = next;
	}
}
