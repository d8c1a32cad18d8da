// Stand-in for the Unity engine's objects, components and frame loop: only what the game's scripts
// and the example host call, so that the scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
	internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public virtual string name { get; set; }

	// Copies the hierarchy; references into it point at the copies, and each copy starts fresh.
	public static T Instantiate<T>(T original) where T : Object
	{
		var map = new Dictionary<Object, Object>();
		var copy = Copy(original as GameObject, map);
		foreach (var made in map.Values)
			for (var type = made.GetType(); type != typeof(Object); type = type.BaseType)
				foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					var value = field.GetValue(made);
					if (value is UnityEvent) field.SetValue(made, new UnityEvent());
					else if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(made, mapped);
				}
		copy.name = original.name + "(Clone)";
		copy.transform.parent = null;
		GameObject.Wake(copy);
		return copy as T;
	}

	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
		// rotation.
		var copy = Instantiate(original);
		(copy as GameObject).transform.position = position;
		return copy;
	}

	static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
	{
		var copy = (GameObject)(map[source] = (Object)source.MemberwiseClone());
		copy.components = source.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
		foreach (var behaviour in copy.components.OfType<MonoBehaviour>()) behaviour.awoken = behaviour.started = false;
		copy.transform = (Transform)map[source.transform];
		copy.transform.children = source.transform.children.Select(child => Copy(child.gameObject, map).transform).ToList();
		GameObject.all.Add(copy);
		return copy;
	}

	public static void DestroyImmediate(Object obj)
	{
		// A component passed here is left in place, unlike Unity, which removes it; OnDestroy is
		// not called either, as it would be in Unity.
		if (obj is not GameObject go) return;
		go.transform.SetParent(null);
		GameObject.all.Remove(go);
		MonoBehaviour.coroutines.RemoveAll(c => c.owner.gameObject == go);
		foreach (var child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
	}

	public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Object =>
		GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
	internal static List<GameObject> all = new List<GameObject>();
	internal List<Component> components = new List<Component>();
	internal bool kept;
	/// <summary>
	/// Any tag is accepted here, unlike Unity, which throws for a tag not defined in the project.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform;
	public bool activeSelf { get; private set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public GameObject(string name, params Type[] components)
	{
		this.name = name;
		transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
		transform.gameObject = this;
		this.components.Add(transform);
		all.Add(this);
		foreach (var type in components.Except(new[] { typeof(RectTransform) })) AddComponent(type);
	}

	public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	public void SetActive(bool value)
	{
		activeSelf = value;
		Wake(this);
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>() => activeInHierarchy
		? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type type)
	{
		var component = (Component)Activator.CreateInstance(type);
		component.gameObject = this;
		components.Add(component);
		Wake(this);
		return component;
	}

	// Awake runs once for each behaviour, when its object is first active in the hierarchy.
	internal static void Wake(GameObject go)
	{
		if (!go.activeInHierarchy) return;
		foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
		{
			behaviour.awoken = true;
			behaviour.Call("Awake");
		}
		foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public string tag => gameObject.tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Transform : Component
{
	public Transform parent;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

	public Vector3 position
	{
		// World position here is only the sum of local positions, unlike Unity, where a parent's
		// rotation and scale also apply.
		get => parent == null ? localPosition : parent.position + localPosition;
		set => localPosition = parent == null ? value : value - parent.position;
	}

	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

	public void SetParent(Transform newParent)
	{
		var world = position;
		parent?.children.Remove(this);
		parent = newParent;
		newParent?.children.Add(this);
		position = world;
	}

	public void Rotate(float x, float y, float z) => eulerAngles = new Vector3((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
}

public class RectTransform : Transform { }

public class Behaviour : Component
{
	public bool enabled = true;
}

public sealed class Coroutine
{
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal float resumeAt;
	internal int frame;
}

public sealed class WaitForSeconds
{
	internal float seconds;
	public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class MonoBehaviour : Behaviour
{
	internal static List<Coroutine> coroutines = new List<Coroutine>();
	internal bool awoken, started;

	internal object Call(string method) => GetType().GetMethod(method, Members)
		?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

	public Coroutine StartCoroutine(IEnumerator routine)
	{
		var coroutine = new Coroutine { owner = this, routine = routine };
		if (Step(coroutine)) coroutines.Add(coroutine);
		return coroutine;
	}

	// Runs the routine to its next yield: a WaitForSeconds goes on after that much scaled time, the rest next frame.
	static bool Step(Coroutine c)
	{
		if (!c.routine.MoveNext()) return false;
		c.frame = Time.frameCount;
		c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		return true;
	}

	// One frame: Start where it has not run, Update, then the coroutines that are due.
	internal static void Frame()
	{
		var behaviours = FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
		foreach (var b in behaviours.Where(b => !b.started))
		{
			b.started = true;
			if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
		}
		foreach (var b in behaviours) b.Call("Update");
		foreach (var c in coroutines.ToArray())
			if (c.frame < Time.frameCount && c.resumeAt <= Time.time && c.owner.gameObject.activeInHierarchy && !Step(c))
				coroutines.Remove(c);
	}
}
