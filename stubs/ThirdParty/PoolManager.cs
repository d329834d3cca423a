// Stand-in for the PathologicalGames pooling asset: PoolManager.Pools[name] finds a SpawnPool, a
// scene object holding its prefabs by name; Spawn makes an active copy at the given place.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        /// <summary>The pool's prefabs, set by the scene that holds the pool.</summary>
        public List<Transform> prefabList = new List<Transform>();
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        void Awake()
        {
            foreach (Transform prefab in prefabList) prefabs[prefab.name] = prefab;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) => Instantiate(prefab, position, rotation);
        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation) => Spawn(prefab.transform, position, rotation);
        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation) => Spawn(prefabs[prefabName], position, rotation);
    }
}
