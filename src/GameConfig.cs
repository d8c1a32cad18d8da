using UnityEngine;

public static class GameConfig
{
	// Pausing stops scaled time; unpausing runs it at normal speed again.
	public static void setPaused(bool paused)
	{
		Time.timeScale = paused ? 0 : 1;
	}
}
