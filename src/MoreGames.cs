/*
 * Logs an analytics design event, then opens the developer's store listing when clicked.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{
    const string URL = "https://play.google.com/store/apps/developer?id=Example+Studio";

    public void ClickedMoreGames()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MoreGamesClicked:1");
        Application.OpenURL(URL);
    }
}
