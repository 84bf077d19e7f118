/*
 * Reuses copies of effect and bullet prefabs. Despawn deactivates a copy and keeps it free for its
 * prefab; Spawn activates a free copy, which runs its OnEnable, or makes a new one. Clear forgets
 * every copy before a scene load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle
{
    public static class BattlePool
    {
        private static readonly Dictionary<GameObject, List<GameObject>> FreeCopies = new Dictionary<GameObject, List<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> Prefabs = new Dictionary<GameObject, GameObject>();

        public static void Preload(GameObject prefab, int count, Transform parent)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject go = Make(prefab);
                go.SetActive(false);
                go.transform.SetParent(parent);
                GetFree(prefab).Add(go);
            }
        }

        public static GameObject Spawn(GameObject prefab)
        {
            List<GameObject> free = GetFree(prefab);
            // Copies destroyed by a scene load without Clear are passed over.
            free.RemoveAll(go => go == null);
            if (free.Count == 0)
            {
                return Make(prefab);
            }
            GameObject copy = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            copy.SetActive(true);
            return copy;
        }

        public static void Despawn(GameObject go)
        {
            GameObject prefab;
            if (!Prefabs.TryGetValue(go, out prefab))
            {
                GameObject.Destroy(go);
                return;
            }
            List<GameObject> free = GetFree(prefab);
            // A bullet can expire and hit in one step: the second Despawn does nothing.
            if (free.Contains(go))
            {
                return;
            }
            go.SetActive(false);
            free.Add(go);
        }

        public static void Clear()
        {
            FreeCopies.Clear();
            Prefabs.Clear();
        }

        private static GameObject Make(GameObject prefab)
        {
            GameObject go = GameObject.Instantiate(prefab);
            Prefabs[go] = prefab;
            return go;
        }

        private static List<GameObject> GetFree(GameObject prefab)
        {
            List<GameObject> free;
            if (!FreeCopies.TryGetValue(prefab, out free))
            {
                free = new List<GameObject>();
                FreeCopies[prefab] = free;
            }
            return free;
        }
    }
}
