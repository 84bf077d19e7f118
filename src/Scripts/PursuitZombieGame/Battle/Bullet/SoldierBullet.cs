/*
 * Moves a fired bullet straight ahead at Speed, can steer it toward the nearest zombie in front,
 * and returns it to BattlePool when its lifetime ends. Fire aims it once at the tapped point.
 * FixedUpdate then handles expiry, homing and movement, in that order. Damage is Atk plus the
 * upgrade bonus for RoleType, read by the collider script on impact.
 */
using Assets.Scripts.PursuitZombieGame.Battle.Zombie;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Bullet
{
    public class SoldierBullet : MonoBehaviour
    {
        public int RoleType
        {
            get;set;
        }
        
        public float BulletTime = 3;
        public float Speed = 10;
        public int Atk = 1;
        public bool IsDebug = false;
        public EffectType Effect = EffectType.None;
        /// <summary>
        /// The zombie this bullet ignores on contact; it is cleared together with CastCount on each
        /// enable.
        /// </summary>
        public ZombieAI Cast
        {
            get;
            set;
        }
        public int CastCount
        {
            get;
            set;
        }

        private float _time;
        /// <summary>
        /// The cached homing target: once one is found, no new search runs while it exists, and
        /// Unity's null check treats a destroyed target as missing, so a new search follows. Each
        /// enable clears it, so a bullet reused from the pool searches again.
        /// </summary>
        private Transform _nearestEnemy;
        private int _traceCount = 0;

        void OnEnable()
        {
            _time = Time.time + BulletTime;
            Cast = null;
            CastCount = 0;
            _nearestEnemy = null;
        }

        void FixedUpdate()
        {
            if (IsDebug)
            {

            }
            // An expired bullet goes back to the pool and skips movement for this step.
            if (_time < Time.time)
            {
                this.Dispose();
                return;
            }

            EffectHandler();

            this.transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        }

        private void EffectHandler()
        {
            if (Effect == EffectType.Trace)
            {
                _traceCount++;
                // Homing runs only on every second physics step; counts 1, 3 and 5 return here.
                if ((_traceCount % 2) != 0)
                {
                    return;
                }
                if (_nearestEnemy == null)
                {
                    _nearestEnemy = FindZombie();
                }

                if (_nearestEnemy == null)
                {
                    return;
                }

                Vector3 v = _nearestEnemy.position - this.transform.position;
                // Zeroing y keeps the turn in the ground plane only.
                v.y = 0;
                Quaternion rotation = Quaternion.LookRotation(v);
                // Slerp turns only part of the way each step; at a 0.02 s fixed step the factor is
                // 0.2, so 20% of the remaining angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10 * Time.deltaTime);
            }
        }

        private Transform FindZombie()
        {
            if(ZombieCreate.Inst == null)
            {
                return null;
            }

            Transform zombies = ZombieCreate.Inst.GetZombies();
            if(zombies == null)
            {
                return null;
            }

            Transform nearestZombie = null;
            float dis = float.MaxValue;
            foreach (Transform zombie in zombies)
            {
                if(zombie == this.transform)
                {
                    continue;
                }
                // Zombies behind the bullet on z are skipped, so homing never turns it backwards.
                if(zombie.position.z < this.transform.position.z)
                {
                    continue;
                }
                float cur = Vector3.Distance(zombie.position, this.transform.position);
                if(cur < dis)
                {
                    nearestZombie = zombie;
                    dis = cur;
                }
            }
            return nearestZombie;
        }

        public void Fire(Vector3 shootPos)
        {
            this.transform.LookAt(shootPos);
        }

        public void Dispose()
        {
            BattlePool.Despawn(this.gameObject);
        }

        public int GetAtk()
        {
            return (Atk + UpgradeSoldier.GetSoldier(this.RoleType));
        }
    }
}
