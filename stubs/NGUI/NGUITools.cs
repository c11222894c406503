// Stand-in for NGUI's NGUITools: showing and hiding objects and adding children under a UI parent.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent)
	{
		return Place(parent, new GameObject("GameObject"));
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Place(parent, (GameObject)Object.Instantiate(prefab));
	}

	static GameObject Place(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		if (parent != null) t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}
