/*
 * Stores and reads each level's score, maximum score and unlock flag as PlayerPrefs integers keyed
 * by level number, and keeps itself alive across scene loads.
 */
using System.Xml.Serialization;

using UnityEngine;

public class SaveAndLoad : Singleton<SaveAndLoad>
{
    void Start() {
        DontDestroyOnLoad(this);
    }

    public void SaveScore(int levelNum, int par) {
        PlayerPrefs.SetInt("course" + levelNum, par);
    }

    public void SaveScoreMax(int levelNum, int parMax) {
        PlayerPrefs.SetInt("courseMax" + levelNum, parMax);
    }

    public int GetScoreForLevel(int levelNum) {
        return PlayerPrefs.GetInt("course" + levelNum);
    }

    public int GetScoreMaxForLevel(int levelNum) {
        return PlayerPrefs.GetInt("courseMax" + levelNum);
    }

    public void SetLevelUnlocked(int index) {
        // Index is zero-based: index 2 sets Level3Unlocked.
        PlayerPrefs.SetInt("Level" + (index + 1) + "Unlocked", 1);
    }
}
