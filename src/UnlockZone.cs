/*
 * Drives one zone tile on a zone selection screen, keeping its unlock flag and star count in
 * PlayerPrefs under keys built from zoneName. Init reads those keys and fills the tile's child
 * widgets. OpenZone either hands the level range to the level selection manager or, for a locked
 * zone, marks it unlocked and plays a rewarded ad, rerunning Init to refresh the tile. SetStars
 * writes to the text that Init finds, so Init must run first.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

public class UnlockZone : MonoBehaviour
{
    public bool comingSoon;
    public LevelSelectionManager levelSelection;
    public bool isUnlocked;
    public Sprite zoneImage;
    public string zoneName;
    int starsGained;
    const int maxStars = 54;
    int ZoneNumber;
    public int LevelFrom, LevelTo;
    Text currentStarsForZone;
    Button unlockedButton;
    // Start is called before the first frame update
    void Start()
    {
       
        Init();
    }

    public void Init()
    {
        // The object named Zone1 is marked unlocked on every Init, so the first zone is always
        // open.
        if (transform.name == "Zone1") {
            PlayerPrefs.SetInt("Zone" + zoneName, 1);
        }
        unlockedButton = transform.Find("UnlockNow").GetComponent<Button>();
        starsGained = PlayerPrefs.GetInt(zoneName + "Stars");
     
        // Any stored value above zero counts as unlocked. A missing key reads as 0, so other zones
        // start locked.
        isUnlocked = PlayerPrefs.GetInt("Zone" + zoneName) > 0;
        if (isUnlocked) {
            Debug.Log(zoneName + "Is Unlocked ");
            unlockedButton.gameObject.SetActive(false);
        }
        currentStarsForZone = transform.Find("StarCount").GetComponent<Text>();
        transform.Find("LevelIcon").GetComponent<Image>().sprite = zoneImage;
        transform.Find("ZoneName").GetComponent<Text>().text = zoneName;
        SetStars();
  
        if (comingSoon) {
            currentStarsForZone.text = " ? / ? ";
            zoneName = "Coming Soon";
            unlockedButton.transform.Find("Text").GetComponent<Text>().text = "Coming Soon";
        }
    }
    public void SetStars() {
        starsGained = PlayerPrefs.GetInt(zoneName + "Stars");
        // Shows for example "12 / 54", with the fixed maxStars as the denominator.
        currentStarsForZone.text = starsGained + " / " + maxStars;
    }
    public void OpenZone() {
        PlayerPrefs.SetString("chosenZone", zoneName);
        if (comingSoon)
        {
            return;
        }
        if (!isUnlocked)
        {
            UnlockWorld();
        }
        else {
            GameObject.Find("ZoneSelectionUI").SetActive(false);
            levelSelection.CreateLevels(LevelFrom, LevelTo);
            Debug.Log("Opened the world anyways");
        }

    }
    public void UnlockWorld()
    {
       
         Debug.Log("Opening World");
        // The unlock flag is written before the ad is shown and stays set whether or not the ad is
        // ready.
        PlayerPrefs.SetInt("Zone" + zoneName, 1);
        StartRewardVideo();
    }
    public void OnSuccessfullyWatchedRewardVid()
    {
    }

    // Show Rewarded Video
    public void StartRewardVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
            // Init reruns only when the ad was ready, hiding the unlock button now that the flag
            // is set.
            Init();
        }
    }



}
