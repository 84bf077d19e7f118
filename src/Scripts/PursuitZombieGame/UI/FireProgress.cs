/*
 * Shared ammo gauge singleton: the count starts full at BulletUpgradeUI.GetCount(), and SoldierAI
 * spends it through DecBulletCount. While the player's Fire flag is off, it regains one round
 * every 0.05 s up to the total. Each physics step scales the Progress bar's x by the fill fraction
 * and shows Warning below 20%. SetInfinite refills the gauge and blocks decrements until the timer
 * callback clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.PursuitZombieCommon;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieMain;

namespace Assets.Scripts.PursuitZombieGame.UI
{
    public class FireProgress : MonoBehaviour
    {
        public static FireProgress Inst;
        public Image Progress;
        public GameObject Warning;
        public GameObject InfiniteUI;
        public bool Infinite { get; set; }
        private float _time;
        /// <summary>
        /// These initial 50s are replaced in Start by the upgrade count.
        /// </summary>
        private int _totalBulletCount = 50;
        private int _bulletCount = 50;

        public int BulletCount { get { return _bulletCount; } }

        void Start()
        {
            Inst = this;
            Warning.SetActive(false);
            _totalBulletCount = BulletUpgradeUI.GetCount();
            _bulletCount = _totalBulletCount;
            Debug.Log("子弹数量" + _bulletCount);
            _time = Time.time;
        }

        void FixedUpdate()
        {
            // Fill fraction, e.g. 8 of 50 gives 0.16, which is below 0.2, so Warning is shown.
            var v = _bulletCount / (float)_totalBulletCount;
            if (Progress != null)
            {
                Progress.transform.localScale = new Vector3(v, 1, 1);
            }
            if (Warning != null)
            {
                Warning.SetActive(v < 0.2f);
            }
            // The bar and warning update every step; only the refill below is rate-limited.
            if (_time > Time.time)
                return;
            // One round per 0.05 s is 20 per second, so an empty 50-round gauge refills in about
            // 2.5 s.
            _time = Time.time + 0.05f;
            if (PursuitZombiePlayer.Inst) {
                // Refill pauses while firing, so holding fire only ever drains the gauge.
                if (!PursuitZombiePlayer.Inst.Fire && _bulletCount < _totalBulletCount) {
                    _bulletCount += 1;
               }
            }
            
        }

        /// <summary>
        /// 添加子弹
        /// </summary>
        public void AddBulletCount()
        {
            _bulletCount += 1;
            if (_bulletCount > _totalBulletCount)
                _bulletCount = _totalBulletCount;
        }

        public void DecBulletCount()
        {
            // While Infinite is set, shots never lower the count.
            if (Infinite)
                return;

            _bulletCount -= 1;
            if (_bulletCount < 0)
                _bulletCount = 0;
        }
        /// <summary>
        /// 设置无限子弹
        /// </summary>
        public void SetInfinite(float time = 3)
        {
            if (InfiniteUI != null)
                InfiniteUI.SetActive(true);
            // Refilling first keeps the gauge full for the whole infinite period.
            _bulletCount = _totalBulletCount;
            Infinite = true;
            // ResetInfinite is handed to PursuitZombieTimers with the given time, and it hides
            // InfiniteUI and clears the flag when called.
            PursuitZombieTimers.Inst.Add(time, 1, ResetInfinite);
        }

        private void ResetInfinite(object param)
        {
            if (InfiniteUI != null)
                InfiniteUI.SetActive(false);
            Infinite = false;
        }
    }
}
