// Shortcuts the player's scene builders use to make objects and set their inspector values.
using System;
using UnityEngine;

public static class Build
{
	/// <summary>A new object; under a parent it sits at the parent's origin, as a prefab's child keeps its local position.</summary>
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
		{
			g.transform.SetParent(parent.transform);
			g.transform.localPosition = Vector3.zero;
		}
		if (!active) g.SetActive(false);
		return g;
	}

	public static T With<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static UILabel Label(string name, GameObject parent = null, string text = "") => Obj(name, parent).With<UILabel>(l => l.text = text);
}
