using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public bool IsUnlocked = false;
	public GameObject lockedSprite;
	public int levelNumber;
	// Use this for initialization
	void Start () {
		// Level 1 is always unlocked, and its key is saved so LoadSceneLevel's check passes.
		if (this.levelNumber == 1) {
			PlayerPrefs.SetInt("Level1Unlocked", 1);
			IsUnlocked = true;
		} else if (PlayerPrefs.HasKey("Level" + levelNumber + "Unlocked")) {
			IsUnlocked = true;
		}

		//if level unlocked, switch off the sprite
		if (IsUnlocked) {
			lockedSprite.SetActive(false);
		} else {
			GetComponentInChildren<Text>().enabled = false;
		}
	}
}
