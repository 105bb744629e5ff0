using UnityEngine;

// Helpers that build scene objects and prefabs in code, as the engine would load them from a scene.
public static class Build
{
	public static GameObject Go(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		var l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text = "")
	{
		var t = Add<tk2dTextMesh>(name, parent);
		t.text = text;
		return t;
	}

	public static T Prefab<T>(string name) where T : Component
	{
		return Go(name).AddComponent<T>();
	}

	public static T Done<T>(T x) where T : Component
	{
		Engine.MakePrefab(x.gameObject);
		return x;
	}
}
