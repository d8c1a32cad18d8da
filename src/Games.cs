using System;
using System.Collections.Generic;

// The studio's list of games, as RateMe downloads and uploads it.
[Serializable]
public class Games
{
	public List<GameInfo> games = new List<GameInfo>();
}

[Serializable]
public class GameInfo
{
	public string bundleID;
	public string rateMeURL;
	public int amountOfPlaysBeforeShowing;
}
