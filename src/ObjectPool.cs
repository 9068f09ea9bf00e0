using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Reuses the copies of a prefab: Spawn shows a hidden copy again or makes a new one, RecycleAll
/// hides every copy.
/// </summary>
public static class ObjectPool
{
	static Dictionary<GameObject, List<GameObject>> copiesByPrefab = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> copies = Copies(prefab);
		GameObject copy = copies.FirstOrDefault(c => !c.activeSelf);

		if (copy == null)
		{
			copy = (GameObject)Object.Instantiate(prefab, position, rotation);
			copies.Add(copy);
		}
		else
		{
			copy.transform.position = position;
			copy.SetActive(true);
		}
		return copy;
	}

	public static void RecycleAll(GameObject prefab)
	{
		foreach (GameObject copy in Copies(prefab))
		{
			copy.SetActive(false);
		}
	}

	static List<GameObject> Copies(GameObject prefab)
	{
		if (!copiesByPrefab.ContainsKey(prefab))
		{
			copiesByPrefab[prefab] = new List<GameObject>();
		}
		// Copies go with the scene that held them.
		copiesByPrefab[prefab].RemoveAll(c => c == null);
		return copiesByPrefab[prefab];
	}
}
