/*
 * Scene-wide registry of prefabs assigned in the Inspector, reachable through a static Inst set in
 * Awake so other components can read it from their Start. Each soldier entry groups Avatar, Bullet
 * and BulletBoom prefabs by role index. The lookups return null for an out-of-range index instead
 * of throwing.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame
{
    [Serializable]
    public class PzSoldier
    {
        public GameObject Avatar;
        public GameObject Bullet;
        public GameObject BulletBoom;
    }

    public class PursuitZombieList : MonoBehaviour
    {
        public static PursuitZombieList Inst;
        public GameObject[] Roads;
        public PzSoldier[] Soldiers;
        public GameObject[] Zombies;
        public GameObject[] Boss1;
        public GameObject[] Boss2;
        public GameObject[] Boss3;
        public GameObject[] Obstacles;
        public GameObject[] Peoples;
        public GameObject FireFx;
        public GameObject ZombieDeadFx;
        public GameObject ObstacleBombFx;
        public GameObject PeopleDeadFx;
        public GameObject InvincibleFx;

        private void Awake()
        {
            Inst = this;
        }

        public PzSoldier GetSoldier(int index)
        {
            // With three soldiers, index 3 or -1 returns null; Avatar, Bullet and BulletBoom then
            // pass that null on through ?.
            if (index < 0 || index >= Soldiers.Length)
            {
                return null;
            }
            return Soldiers[index];
        }

        public GameObject Avatar(int index)
        {
            return GetSoldier(index)?.Avatar;
        }

        public GameObject Bullet(int index)
        {
            return GetSoldier(index)?.Bullet;
        }

        public GameObject BulletBoom(int index)
        {
            return GetSoldier(index)?.BulletBoom;
        }
    }
}
