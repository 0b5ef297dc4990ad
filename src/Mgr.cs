using UnityEngine;
using System.Collections.Generic;

// A scene manager of spawned items (rocks, vikings), reached through SceneDefs.GetMgr.
[System.Serializable]
public class Mgr : MonoBehaviour
{
	public GameObject[] itemPrefab = new GameObject[0];
	public List<GameObject> items = new List<GameObject>();

	// Spawns a copy of prefab type and returns its script, or null when there is no such prefab.
	public virtual Component ActivateItem(int type)
	{
		if (type < 0 || type >= itemPrefab.Length || !itemPrefab[type])
			return null;
		GameObject item = Object.Instantiate(itemPrefab[type]) as GameObject;
		if (!item)
			return null;
		items.Add(item);
		return item.GetComponent(typeof(MonoBehaviour));
	}

	public virtual void Clear()
	{
		for (int i = 0; i < items.Count; i++)
			if (items[i])
				Object.Destroy(items[i]);
		items.Clear();
	}
}
