/*
 * Downloads a JSON list of games on start and picks out the entry whose bundle ID matches this
 * app, which sets the rate-me link and the play count before prompting. When asked to, it also
 * appends this app as a new entry and posts the updated list back. The button handlers open the
 * app's store page, or hide the prompt and unpause the game.
 */
using System;
using System.Collections;
using UnityEngine;

public class RateMe : MonoBehaviour
{
    public Games gameInfo;
    public string rateMeURL;
    public Action OnDownload, OnUpload;

    public int triesBeforeShowing;

    private const string DOWNLOADURL = "http://www.studio.example/Studio/RateMeLinks.json";
    [SerializeField]
    string json;

    private void Start()
    {
        StartCoroutine(DownloadInfo());
    }

    public void RateMyGame()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Clicked -- RateMeClicked");
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void RateMeLater()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Clicked -- RateMeLater");
        GameConfig.setPaused(false);
        this.gameObject.SetActive(false);
    }
    public IEnumerator DownloadInfo(bool addingGame = false)
    {
        Debug.Log("Starting Download");
        WWW www = new WWW(DOWNLOADURL);

        yield return www;
        Debug.Log("We have downloaded the file");

        // On a download error the coroutine stops before parsing, so gameInfo, rateMeURL and
        // triesBeforeShowing keep their earlier values.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Error From Server :: " + www.error);
            yield break;
        }

        Debug.Log("Desirialzing...");
        gameInfo = JsonUtility.FromJson<Games>(www.text);
        Debug.Log("Json is :: " + gameInfo);

        FindGame();

        // The entry must be added before serializing, because the upload sends whatever json
        // holds.
        if (addingGame)
        {
            AddGame(Application.identifier, "https://play.google.com/store/apps/details?id=" + Application.identifier, 3);
            json = JsonUtility.ToJson(gameInfo, true);
            Debug.Log("Json Completed --> " + json);
            StartCoroutine(UploadInfo());
        }
    }


    public IEnumerator UploadInfo()
    {

        Debug.Log("Starting Upload");

        WWWForm upload = new WWWForm();

        upload.AddField("json", json);

        // The same json goes both in the form body and, escaped, in the query string.
        string url = "http://www.studio.example/Studio/UpdateGames.php?json=" + WWW.EscapeURL(json);

        Debug.Log(url);


        WWW www = new WWW(url, upload);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Error From Server :: " + www.error);
            yield break;
        }

        Debug.Log("Json Completed --> " + json);
        // After a successful upload, the object named GameList is removed at once.
        DestroyImmediate(GameObject.Find("GameList"));
        Debug.Log("Updated Studio... - Dont forget to edit the file to fill in the URL when the game is live");



    }

    /// <summary>
    /// Scans every entry: if several match this app's identifier the last one wins, and with no
    /// match both fields stay unchanged.
    /// </summary>
    public void FindGame()
    {

        foreach (var game in gameInfo.games)
        {

            if (Application.identifier == game.bundleID)
            {
                rateMeURL = game.rateMeURL;
                triesBeforeShowing = game.amountOfPlaysBeforeShowing;
            }


        }



    }

    /// <summary>
    /// Appends without checking for an existing entry, so calling it twice leaves duplicates;
    /// gameInfo must already be loaded.
    /// </summary>
    public void AddGame(string bundleID, string gameURL, int playsBeforeAskingForRate)
    {

        GameInfo newGame = new GameInfo();
        newGame.bundleID = bundleID;
        newGame.amountOfPlaysBeforeShowing = playsBeforeAskingForRate;
        newGame.rateMeURL = gameURL;

        gameInfo.games.Add(newGame);

    }


}
