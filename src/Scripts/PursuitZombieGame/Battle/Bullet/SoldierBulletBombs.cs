/*
 * Scene singleton that, at Start, preloads one hit-effect instance per soldier type into
 * BattlePool under its own transform. SoldierBulletCollider later uses that transform as the
 * parent for spawned effects.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Bullet
{
    public class SoldierBulletBombs : MonoBehaviour
    {
        public static SoldierBulletBombs Inst;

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
                GameObject soldierPrefab = PursuitZombieList.Inst.BulletBoom(i);
                if (soldierPrefab == null)
                {
                    Debug.LogError("prefab null");
                    // A missing prefab also stops preloading for every later index.
                    return;
                }
                BattlePool.Preload(soldierPrefab, 1, this.transform);
            }
        }
    }
}
