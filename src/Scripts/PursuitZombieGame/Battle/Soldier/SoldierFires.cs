/*
 * Singleton parent for muzzle effects. On Start it registers as Inst and preloads five FireFx
 * instances into BattlePool under its own transform. PursuitZombieList.Inst is set in that list's
 * Awake, which runs before this Start.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Soldier
{
    public class SoldierFires : MonoBehaviour
    {
        public static SoldierFires Inst;

        void Start()
        {
            Inst = this;
            InitPool();
        }

        private void InitPool()
        {
            var prefab = PursuitZombieList.Inst.FireFx;
            if (prefab == null)
            {
                Debug.LogError("prefab null");
                return;
            }
            BattlePool.Preload(prefab, 5, transform);
        }
    }
}
