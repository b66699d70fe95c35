using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: Spawn reactivates a despawned instance of the prefab or makes a new
/// one, and Despawn deactivates an instance for reuse. Instances destroyed with their scene are
/// skipped.
/// </summary>
public static class SimplePool {
	private static Dictionary<int, Stack<GameObject>> pools = new Dictionary<int, Stack<GameObject>>();
	private static Dictionary<int, int> prefabOfInstance = new Dictionary<int, int>();

	public static GameObject Spawn(Object prefab, Vector3 position, Quaternion rotation) {
		if (!pools.ContainsKey(prefab.GetInstanceID())) {
			pools.Add(prefab.GetInstanceID(), new Stack<GameObject>());
		}
		Stack<GameObject> pool = pools[prefab.GetInstanceID()];
		while (pool.Count > 0) {
			GameObject obj = pool.Pop();
			if (obj != null) {
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.SetActive(true);
				return obj;
			}
		}
		GameObject instance = (GameObject)Object.Instantiate(prefab, position, rotation);
		prefabOfInstance[instance.GetInstanceID()] = prefab.GetInstanceID();
		return instance;
	}

	public static void Despawn(GameObject obj) {
		if (!obj.activeSelf) {
			return;
		}
		obj.SetActive(false);
		if (prefabOfInstance.ContainsKey(obj.GetInstanceID())) {
			pools[prefabOfInstance[obj.GetInstanceID()]].Push(obj);
		}
	}
}
