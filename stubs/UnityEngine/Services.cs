// Stand-in for the Unity engine's services that the game's scripts call: time and frames, random
// numbers, logging, player settings, PlayerPrefs, JsonUtility and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
}

public struct Quaternion
{
	public static Quaternion identity;
}

public class Sprite : Object { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public static class Time
{
	const float step = 1f / 64;
	public static float deltaTime, time, timeScale = 1;
	public static int frameCount;

	// Stand-in only: the host runs frames for the given seconds, one at least, in fixed steps.
	public static void RunFrames(float seconds)
	{
		for (int i = Math.Max(1, (int)Math.Round(seconds / step)); i > 0; i--)
		{
			SceneManagement.SceneManager.LoadPending();
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			MonoBehaviour.Frame();
		}
	}
}

public static class Random
{
	static System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug
{
	public static void Log(object message) => Console.Out.WriteLine(message);
	public static void LogError(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
	// Set by the host, as the player settings are in the editor.
	public static string identifier { get; set; }
	/// <summary>
	/// Only prints the URL, unlike Unity, which opens it.
	/// </summary>
	public static void OpenURL(string url) => Console.Out.WriteLine("Opening URL " + url);
}

public static class PlayerPrefs
{
	const string FileName = "PlayerPrefs.txt";
	static Dictionary<string, string> prefs;
	static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
		? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

	static void Set(string key, string value)
	{
		// Every set rewrites the whole file at once, unlike Unity, which writes PlayerPrefs to
		// disk on Save or on quit.
		Prefs[key] = value;
		File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
	public static void SetString(string key, string value) => Set(key, value);
	public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
	public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
	public static bool HasKey(string key) => Prefs.ContainsKey(key);

	public static void DeleteAll()
	{
		Prefs.Clear();
		File.Delete(FileName);
	}
}

public static class JsonUtility
{
	static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };
	public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
	public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
}

public class WWWForm
{
	internal Dictionary<string, string> fields = new Dictionary<string, string>();
	public void AddField(string fieldName, string value) => fields[fieldName] = value;
}

// Requests over real HTTP, done by the time it is yielded; HttpClient honours HTTP_PROXY.
public class WWW
{
	public string text, error;

	public WWW(string url, WWWForm form = null)
	{
		try
		{
			using var client = new HttpClient();
			var response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
			text = response.Content.ReadAsStringAsync().Result;
			if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
		}
		catch (Exception e)
		{
			error = e.GetBaseException().Message;
		}
	}

	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
}
