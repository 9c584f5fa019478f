using UnityEngine;
using System.Collections.Generic;

public class Spawner
{
	//copies made of each prefab, and whether each copy is in use
	private static Dictionary<GameObject, List<GameObject>> caches = new Dictionary<GameObject, List<GameObject>>();
	private static Dictionary<GameObject, bool> activeCachedObjects = new Dictionary<GameObject, bool>();

	/**
	 * Reuses a free copy of prefab, else makes one; places it, activates it and sends it OnSpawner(true).
	 */
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null) return null;

		List<GameObject> cache;
		if (!caches.TryGetValue(prefab, out cache)) {
			cache = new List<GameObject>();
			caches[prefab] = cache;
		}

		GameObject obj = null;
		for (int i = cache.Count - 1; i >= 0; i--) {
			GameObject cached = cache[i];
			if (cached == null) {
				//gone with its level
				cache.RemoveAt(i);
				activeCachedObjects.Remove(cached);
			}
			else if (obj == null && !activeCachedObjects[cached]) {
				obj = cached;
			}
		}

		if (obj == null) {
			obj = Object.Instantiate(prefab, position, rotation) as GameObject;
			cache.Add(obj);
		}
		else {
			obj.transform.position = position;
			obj.transform.rotation = rotation;
			obj.SetActiveRecursively(true);
		}
		activeCachedObjects[obj] = true;

		obj.SendMessage("OnSpawner", true, SendMessageOptions.DontRequireReceiver);
		return obj;
	}

	/**
	 * A copy made by Spawn is deactivated for reuse; anything else is destroyed.
	 */
	public static void Destroy(GameObject objectToDestroy)
	{
		if (objectToDestroy == null) return;

		if (activeCachedObjects.ContainsKey(objectToDestroy)) {
			objectToDestroy.SetActiveRecursively(false);
			activeCachedObjects[objectToDestroy] = false;
		}
		else {
			Object.Destroy(objectToDestroy);
		}
	}
}
