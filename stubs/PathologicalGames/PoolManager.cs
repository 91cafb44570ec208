// Small replacement for the PathologicalGames pooling library: a SpawnPool registers under its
// poolName, spawns copies of prefabs under itself and reuses despawned ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames {
    public static class PoolManager {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour {
        public string poolName;
        readonly Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake() {
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy() {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool pool) && pool == this) {
                PoolManager.Pools.Remove(poolName);
            }
        }

        public Transform Spawn(Transform prefab) {
            return Spawn(prefab, prefab.position, prefab.rotation);
        }

        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
            return Spawn(prefab.transform, position, rotation);
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position, Quaternion rotation) {
            return Spawn(prefab.transform, position, rotation).GetComponent<ParticleSystem>();
        }

        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) {
            Transform instance = despawned.FirstOrDefault(t => t && prefabs[t] == prefab);
            if (instance) {
                despawned.Remove(instance);
            } else {
                instance = (Transform)Instantiate(prefab);
                prefabs[instance] = prefab;
                instance.SetParent(transform);
            }
            instance.position = position;
            instance.rotation = rotation;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>
        /// This stub does not check that the instance was spawned by this pool and is still active;
        /// the PathologicalGames pool logs an error and skips an instance that it did not spawn or
        /// that is already despawned.
        /// </summary>
        public void Despawn(Transform instance) {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void DespawnAll() {
            foreach (Transform instance in prefabs.Keys.Where(t => t && t.gameObject.activeSelf).ToList()) {
                Despawn(instance);
            }
        }
    }
}
