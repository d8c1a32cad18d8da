/*
 * Turns each level's saved score and maximum into a star count, switches on that many children
 * under the button's Stars-tagged object, and saves the zone's star total. levelButtons must
 * already be filled, as CreateLevels does first.
 */
using UnityEngine;

public class StarScoreManager : MonoBehaviour {
    public LevelSelectionManager levelSelectionManager;

    void Awake() {
        this.levelSelectionManager = this.GetComponent<LevelSelectionManager>();
    }

    public void UpdateStarsState(int from, int to) {
        int sum = 0;

        // from and to are zero-based button indices; the level number is i+1.
        for (int i = from; i < to; i++) {
            var score = Singleton<SaveAndLoad>.Instance.GetScoreForLevel(i+1);
            var scoreMax = Singleton<SaveAndLoad>.Instance.GetScoreMaxForLevel(i+1);
            
            var starAmount = CalculateStars(score, scoreMax);
            Transform[] allTransforms = levelSelectionManager.levelButtons[i].transform.GetComponentsInChildren<Transform>();
            Transform starTransform = null;
            foreach (Transform child in allTransforms)
                if (child.tag == "Stars")
                    starTransform = child;

            Transform[] starsToOperateOn = new Transform[3];
            for(int j = 0; j < starTransform.childCount; j++) {
                starsToOperateOn[j] = starTransform.GetChild(j);
            }

            UpdateStarsUI(starsToOperateOn, starAmount);
            sum +=  starAmount; 
            Debug.Log(sum + "And score is " + scoreMax);
        }
        Debug.Log(sum);
        var zone = PlayerPrefs.GetString("chosenZone");
        // The key is the chosen zone name followed by Stars.
        PlayerPrefs.SetInt(zone + "Stars", sum);
    }

    int CalculateStars(int parScore, int parMax) {
        // An unsaved key reads as 0, giving no stars. With max 4: score 4 or less gives 3, 5 gives
        // 2, 6 or more gives 1.
        if (parScore == 0 || parMax == 0) return 0;
        if (parScore <= parMax) return 3;
        if (parScore == (parMax + 1)) return 2;
        return 1;
    }

    void UpdateStarsUI(Transform[] stars, int starAmount) {
        for (int i = 0; i < starAmount; i++) {
            stars[i].gameObject.SetActive(true);
        }
    }
    
}
