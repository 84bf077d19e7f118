/*
 * Scene singleton that, at Start, preloads one bullet instance per soldier type into BattlePool,
 * parented under this object. Index i of Soldiers maps to the prefab from
 * PursuitZombieList.Bullet(i).
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Bullet
{
    public class SoldierBullets : MonoBehaviour
    {
        public static SoldierBullets Inst;

        // Use this for initialization
        void Start()
        {
            Inst = this;
            this.InitPool();
        }

        private void InitPool()
        {
            PzSoldier[] soldiers = PursuitZombieList.Inst.Soldiers;
            for (int i = 0; i < soldiers.Length; i++)
            {
                GameObject soldierPrefab = PursuitZombieList.Inst.Bullet(i);
                if (soldierPrefab == null)
                {
                    Debug.LogError("prefab null");
                    // Preloading stops at the first missing prefab, so later types are skipped.
                    return;
                }
                BattlePool.Preload(soldierPrefab, 1, this.transform);
            }
        }
    }
}
