// Replaces ObjectPool (object pooling library): CreatePool makes inactive copies of a prefab, Spawn hands them out.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();

	public static void CreatePool<T>(T prefab, int count) where T : Component
	{
		List<Component> pool = Pool(prefab);
		for (int i = 0; i < count; i++)
		{
			T copy = (T)Object.Instantiate(prefab);
			copy.gameObject.SetActive(false);
			pool.Add(copy);
		}
	}

	/// <summary>
	/// Hands out an inactive copy (a new one when all are out) at the position, active.
	/// </summary>
	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		List<Component> pool = Pool(prefab);
		pool.RemoveAll(copy => copy == null);
		Component spawned = pool.Find(copy => !copy.gameObject.activeSelf);
		if (spawned == null)
		{
			spawned = (T)Object.Instantiate(prefab);
			pool.Add(spawned);
		}
		spawned.transform.position = position;
		spawned.gameObject.SetActive(true);
		return (T)spawned;
	}

	static List<Component> Pool(Component prefab)
	{
		List<Component> pool;
		if (!pools.TryGetValue(prefab, out pool))
			pools[prefab] = pool = new List<Component>();
		return pool;
	}
}
