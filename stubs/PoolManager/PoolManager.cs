// Stand-in for PoolManager (PathologicalGames): pools that instantiate prefabs, reuse despawned instances and
// deactivate them on despawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly Dictionary<Transform, Stack<Transform>> idle = new Dictionary<Transform, Stack<Transform>>();
        readonly HashSet<Transform> spawned = new HashSet<Transform>();

        // Under the pool, at the prefab's position and rotation; OnSpawned is sent to the instance.
        public Transform Spawn(Transform prefab)
        {
            Transform inst = null;
            if (idle.TryGetValue(prefab, out var stack))
                while (inst == null && stack.Count > 0) inst = stack.Pop();
            if (inst == null)
            {
                inst = Object.Instantiate(prefab);
                inst.name = prefab.name;
                prefabOf[inst] = prefab;
            }
            inst.SetParent(transform);
            inst.position = prefab.position;
            inst.rotation = prefab.rotation;
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            // Sent only to the instance's own object with no argument, whereas PoolManager
            // broadcasts OnSpawned to its children as well and passes the spawning pool.
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform inst)
        {
            if (!spawned.Remove(inst)) return;
            inst.gameObject.SetActive(false);
            Transform prefab = prefabOf[inst];
            if (!idle.TryGetValue(prefab, out var stack)) idle[prefab] = stack = new Stack<Transform>();
            stack.Push(inst);
        }
    }
}
