/*
 * Pooled muzzle effect that returns itself to BattlePool ShowTime seconds after each enable. Until
 * then it copies its Target's position and rotation every physics step.
 */
using Assets.Scripts.PursuitZombieGame.UI;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Soldier
{
    public class SoldierFireFx : MonoBehaviour
    {
        public Transform Target { get; set; }
        public float ShowTime = 10f;
        private float _time;

        void OnEnable()
        {
            // The deadline is set in OnEnable, not Start, so every reuse from the pool gets the
            // full ShowTime again.
            _time = Time.time + ShowTime;
        }

        void FixedUpdate()
        {
            if (_time < Time.time)
            {
                BattlePool.Despawn(gameObject);
                return;
            }

            if (Target)
            {
                transform.position = Target.position;
                transform.rotation = Target.rotation;
            }
        }
    }
}
