/*
 * Soldier behaviour: on Start each soldier takes a slot in a formation from its sibling index,
 * then every physics step it turns toward ShootPosition and, while the player's Fire flag is set,
 * fires on a cooldown. Each volley spawns a pooled bullet for RoleType at each assigned fire
 * point, parents it under SoldierBullets and aims it at ShootPosition, levelled to the bullet's
 * height. It also spawns a muzzle effect that follows the fire point. Shared ammo in FireProgress
 * blocks every soldier when it falls below one, and here only the soldier at sibling index 0
 * decrements it.
 */
using Assets.Scripts.PursuitZombieGame.Battle.Bullet;
using Assets.Scripts.PursuitZombieGame.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Soldier
{
    public class SoldierAI : MonoBehaviour
    {
        /// <summary>
        /// Slots per formation row; SetPosition wraps the sibling index by this value and starts a
        /// new row after every nine soldiers.
        /// </summary>
        public const int Num = 9;
        public int RoleType { get; set; }

        public Transform LeftFirePoint;
        public Transform RightFirePoint;
        public Transform ShootPosition { get; set; }

        /// <summary>
        /// Absolute game time before which PzFire does nothing.
        /// </summary>
        private float _fireCoolingTime;
        public float FireTime = 0.5f;

        void Start()
        {
            // A random 0 to 1 s start offset spreads out the first shots of soldiers that spawn
            // together.
            _fireCoolingTime = Time.time + UnityEngine.Random.Range(0f, 1f);
            SetPosition();
        }

        public void SetPosition()
        {
            var index = transform.GetSiblingIndex();
            // The index is appended on every call, so calling SetPosition again lengthens the name
            // once more.
            name = name + index;
            var v = Vector3.zero;
            // Slot i alternates sides 1 unit apart: i=0 gives x 0, i=1 gives -1, i=2 gives +1, i=3
            // gives -2, i=4 gives +2, up to i=8 at +4.
            var i = index % Num;
            if (i != 0)
            {
                if (i % 2 == 0)
                    v.x += Mathf.Floor(i % Num) * 0.5f;
                else
                    v.x -= Mathf.Floor((i + 1) % (Num + 1)) * 0.5f;
            }
            // The row is floor(index / 9), with each row 1 unit further back on local z: index 10
            // gives slot 1, so x -1 and z -1.
            v.z -= Mathf.Floor(index / ((float)Num)) * 1f;
            transform.localPosition = v;
        }

        void FixedUpdate()
        {
            if (ShootPosition != null)
                transform.LookAt(ShootPosition);
            // Firing is driven by the player's Fire flag, not by any input read here.
            if (PursuitZombiePlayer.Inst != null && PursuitZombiePlayer.Inst.Fire)
                PzFire();
        }

        public void PzFire()
        {
            if (_fireCoolingTime > Time.time)
                return;
            // The cooldown is reset once per volley, so both fire points shoot in the same call.
            _fireCoolingTime = Time.time + FireTime;

            // Bullet returns null for an out-of-range RoleType, and PzCast logs that and skips the
            // shot.
            if (LeftFirePoint != null)
                PzCast(PursuitZombieList.Inst.Bullet(RoleType), LeftFirePoint);
            if (RightFirePoint != null)
                PzCast(PursuitZombieList.Inst.Bullet(RoleType), RightFirePoint);
        }

        private void PzCast(GameObject prefab, Transform firePosition)
        {
            // Ammo is checked only when a FireProgress exists; without one, shots are unlimited.
            if (FireProgress.Inst)
            {
                if (FireProgress.Inst.BulletCount < 1)
                    return;

                // Each fire point of the index-0 soldier takes one round, so a two-point soldier
                // there spends two per volley; other soldiers only need the count to be at least
                // one.
                if (transform.GetSiblingIndex() == 0) FireProgress.Inst.DecBulletCount();
            }
            if (prefab == null)
            {
                Debug.LogError("prefab null");
                return;
            }
            if (ShootPosition == null)
            {
                Debug.LogError("ShootPosition is null");
                return;
            }
            var go = BattlePool.Spawn(prefab);
            if (go == null)
            {
                Debug.LogError("go null");
                return;
            }
            if (SoldierBullets.Inst)
                go.transform.SetParent(SoldierBullets.Inst.transform);
            go.transform.position = firePosition.position;
            var bullet = go.GetComponent<SoldierBullet>();
            if (bullet != null)
            {
                // The target keeps the bullet's own y, so the shot flies level toward
                // ShootPosition's x and z.
                var target = new Vector3(ShootPosition.position.x, go.transform.position.y, ShootPosition.position.z);
                bullet.Fire(target);
                bullet.RoleType = RoleType;
            }
            else
            {
                Debug.LogError(string.Empty);
            }
            // The muzzle effect is still shown when the spawned object has no SoldierBullet
            // component.
            ShowFireFx(firePosition);
        }

        private void ShowFireFx(Transform firePosition)
        {
            var prefab = PursuitZombieList.Inst.FireFx;
            if (prefab == null)
            {
                Debug.LogError(string.Empty);
                return;
            }
            var go = BattlePool.Spawn(prefab);
            if (go == null)
            {
                Debug.LogError(string.Empty);
                return;
            }
            if (SoldierFires.Inst)
                go.transform.SetParent(SoldierFires.Inst.transform);
            go.transform.position = firePosition.position;
            var fx = go.GetComponent<SoldierFireFx>();
            if (fx)
            {
                // With Target set, SoldierFireFx copies the fire point's position and rotation
                // each step until it despawns.
                fx.Target = firePosition;
            }
        }
    }
}
