using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour {
	public Transform zoneParent;
	private Transform parentObject {get; set;}
	public GameObject[] levelButtons {get; private set;}
	public GameObject ZoneButton, LevelButton;

	public GameObject loadingScreen;

	void Awake () {
		// Find the content object
		parentObject = GameObject.Find("Content").transform;
	}

	/// <summary>
	/// Buttons must exist before the star update, which reads levelButtons by index.
	/// </summary>
	public void CreateLevels(int from, int to) {
		gameObject.SetActive(true);
		this.levelButtons = InitialiseButtons(this.LevelButton, from, to);
		this.GetComponent<StarScoreManager>().UpdateStarsState(from, to);
	}

	public void LoadSceneLevel(string levelToLoad) {
		// Only the key's presence is checked, not its value.
		if (!PlayerPrefs.HasKey("Level" + levelToLoad + "Unlocked")) return;

		this.loadingScreen.SetActive(true);
		SceneManager.LoadScene(levelToLoad);
	}
	private GameObject[] InitialiseButtons(GameObject prefab, int startFrom, int numItems) {
		// Indexed by i, so slots below startFrom stay null; e.g. (2, 5) fills slots 2 to 4.
		GameObject[] newItems = new GameObject[numItems];
		for(int i = startFrom; i < numItems; i++) {
			//instantiate prefab objects into the scene for each level
			GameObject newItem = Instantiate(prefab);

			// Set the instantiated menu objects parent to be the parentObject
			newItem.transform.SetParent(parentObject);

			// Some nice touches to fix up the positions from where they were when they were instantiated
			RectTransform menuItemLocation = newItem.GetComponent<RectTransform>();
			RectTransform buttonPrefabLocation  = prefab.GetComponent<RectTransform>();

			// Fix the position and scale
			menuItemLocation.localPosition = buttonPrefabLocation.localPosition;
			menuItemLocation.localScale = buttonPrefabLocation.localScale;

			Text text = newItem.GetComponentInChildren<Text>();
			// The label and levelNumber are the level the button loads.
			text.text = (i + 1).ToString();
			LevelButton button = newItem.GetComponent<LevelButton>();
			Debug.Log(button);
			button.levelNumber = i + 1;
			// assign a listener
			AddLevelButtonEvent(newItem.GetComponent<Button>(), i+1);

			newItems[i] = newItem;
		}
		return newItems;
	}


	/// <summary>
	/// Capturing this parameter gives each button its own level number; capturing the loop's i
	/// would share one counter.
	/// </summary>
	private Button AddLevelButtonEvent(Button button, int levelNumber) {
		button.gameObject.GetComponent<Button>().onClick.AddListener(delegate() {
			LoadSceneLevel(levelNumber.ToString());
		});
		return button;
	}
}
