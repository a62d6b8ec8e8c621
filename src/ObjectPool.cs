using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of Resources prefabs under one root object, by key. GetObject hands out a
/// free copy, still inactive, making a new one when none is free; ReturnObject deactivates a copy
/// and puts it back under the root.
/// </summary>
public class ObjectPool
{
	static ObjectPool instance;

	Transform root;
	readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	readonly Dictionary<string, Queue<GameObject>> freeObjects = new Dictionary<string, Queue<GameObject>>();
	readonly Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

	public static ObjectPool GetInstance()
	{
		if (instance == null)
		{
			instance = new ObjectPool();
		}
		return instance;
	}

	/// <summary>
	/// Starts an empty pool under root; anything registered before is forgotten.
	/// </summary>
	public void Init(Transform root)
	{
		this.root = root;
		prefabs.Clear();
		freeObjects.Clear();
		keys.Clear();
	}

	public void RegisterObject(string resourcesPath, string key, int initialCount)
	{
		prefabs[key] = Resources.Load<GameObject>(resourcesPath);
		freeObjects[key] = new Queue<GameObject>();
		for (int i = 0; i < initialCount; i++)
		{
			freeObjects[key].Enqueue(Create(key));
		}
	}

	public GameObject GetObject(string key)
	{
		Queue<GameObject> free = freeObjects[key];
		return free.Count > 0 ? free.Dequeue() : Create(key);
	}

	public void ReturnObject(GameObject go)
	{
		// Callers return what they may never have taken (a chest screen's orb), so null is a no-op.
		if (go == null) return;
		go.SetActive(false);
		go.transform.SetParent(root, false);
		freeObjects[keys[go]].Enqueue(go);
	}

	GameObject Create(string key)
	{
		GameObject go = Object.Instantiate(prefabs[key], root, false);
		go.SetActive(false);
		keys.Add(go, key);
		return go;
	}
}
