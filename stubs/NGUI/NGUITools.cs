// Stand-in for NGUI (Tasharen's UI plugin): NGUITools' helpers that add child objects, widgets and missing components.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The child is named after the component, without NGUI's "UI" prefix.
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string name = typeof(T).Name;
		go.name = name.StartsWith("UI") && name.Length > 2 ? name.Substring(2) : name;
		return go.AddComponent<T>();
	}

	// A new widget child drawn above every widget already under go.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		if (go != null)
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
				depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}
}
