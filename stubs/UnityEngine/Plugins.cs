// Stand-in for Unity's UI, events and scene loading, and for the Unity Ads and GameAnalytics
// services, which cannot be had here: ads are always ready and both only log what they are asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() => listeners.ForEach(l => l());
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;
		public static void Show(string placementId) => Debug.Log("Ad shown: " + placementId);
	}
}

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) => UnityEngine.Debug.Log("Design event: " + eventName);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Stand-in for the build settings: the host registers each scene's builder by name.
		public static Dictionary<string, Action> BuildSettings = new Dictionary<string, Action>();
		static string pending;

		// As in Unity, the scene is loaded at the start of the next frame.
		public static void LoadScene(string sceneName) => pending = sceneName;

		internal static void LoadPending()
		{
			if (pending == null) return;
			var name = pending;
			pending = null;
			if (!BuildSettings.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' is not in the build settings");
				return;
			}
			foreach (var root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
				Object.DestroyImmediate(root);
			build();
		}
	}
}
