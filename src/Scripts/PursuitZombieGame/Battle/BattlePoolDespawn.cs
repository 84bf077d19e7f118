/*
 * Returns its game object to BattlePool once ShowTime seconds have passed since it was last
 * enabled, so pooled effects recycle themselves.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle
{
    public class BattlePoolDespawn : MonoBehaviour
    {
        public float ShowTime = 10;

        private float _time = 0;

        void OnEnable()
        {
            // The deadline is reset on each enable, so every reuse from the pool gets a full
            // ShowTime.
            _time = Time.time + ShowTime;
        }

        void FixedUpdate()
        {
            if (_time < Time.time)
            {
                BattlePool.Despawn(this.gameObject);
            }
        }
    }
}
