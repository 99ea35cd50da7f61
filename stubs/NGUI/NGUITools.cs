// Stand-in for NGUI (UI widgets): NGUITools, the helpers that act on the engine's GameObject hierarchy.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// A copy of the prefab (or a new empty object when there is none) under the parent, with the
	// parent's layer and a local transform of identity.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (prefab != null) go.name = prefab.name;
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

	public static GameObject AddChild(GameObject parent)
	{
		return AddChild(parent, null);
	}

	// Takes the children off the parent at once, then destroys them.
	public static void DestroyChildren(Transform t)
	{
		if (t == null) return;
		while (t.childCount > 0)
		{
			Transform child = t.GetChild(t.childCount - 1);
			child.SetParent(null, false);
			Object.Destroy(child.gameObject);
		}
	}

	// A GameObject is taken out of its parent before it goes, so a grid no longer counts it.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.SetParent(null, false);
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	// The top object of the hierarchy the object is in.
	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	// The game's own helper in its NGUI copy: loads a texture from Resources into a UITexture.
	public static void LoadNGUITexture(string path, UITexture texture)
	{
		if (texture == null) return;
		texture.mainTexture = Resources.Load<Texture>(path);
	}

	// Colliders are not sized here; there is no content size to follow.
	public static void UpdateWidgetColliderFromChild(GameObject go)
	{
	}
}
