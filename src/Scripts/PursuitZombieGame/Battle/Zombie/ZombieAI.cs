/*
 * Zombie behaviour: at Start its HP is scaled by score and round, and each frame it walks toward a
 * person within 5 units, or else toward the player. Hit applies bullet damage and updates the HP
 * bar. It may also chain a Flash bullet to the nearest other zombie. On death it spawns a pooled
 * death effect, destroys itself and adds coin and a kill to the main UI. ZombieCreate sets Round
 * right after instantiating, which is before Start reads it.
 */
using UnityEngine;
using Assets.Scripts.PursuitZombieGame.Battle.Bullet;
using Assets.Scripts.PursuitZombieGame.UI;
using Assets.Scripts.PursuitZombieGame.Battle.People;
using Assets.Scripts.PursuitZombieMain;

namespace Assets.Scripts.PursuitZombieGame.Battle.Zombie
{
    public class ZombieAI : MonoBehaviour
    {
        public int Round { get; set; }
        public float Speed = 1f;
        public int Hp = 10;
        public int Coin = 1;
        /// <summary>
        /// World position the zombie faces and walks toward; it keeps its last value when neither a
        /// person nor the player is found.
        /// </summary>
        private Vector3 _target;
        private int _totalHp;
        private int _hp;
        private PursuitZombieHpBar _hpBar;

        void Start()
        {
            if (PursuitZombiePlayer.Inst)
            {
                _target = PursuitZombiePlayer.Inst.transform.position;
            }
            else
            {
                _target = new Vector3(0, 0, 0);
            }
            transform.LookAt(_target);
            //血量计算
            var r = 8 - Round;
            if (r < 5) r = 5;
            // Integer math runs as (score / r) * Hp: with Hp 10, score 25 and round 0, 25/8=3, so
            // the total is 10 + 30 = 40; scores below r add nothing.
            _totalHp = Hp + (PursuitZombieScores.Inst == null ? 0 : PursuitZombieScores.Inst.GetScore() / r * Hp);
            _hp = _totalHp;
            // If the HpBar child or its component is missing, _hpBar stays null and Hit ignores
            // every hit.
            _hpBar = transform.Find("HpBar")?.GetComponent<PursuitZombieHpBar>();
            if (_hpBar != null)
            {
                _hpBar.LookCamera();
            }
            else
            {
                Debug.LogError("没有hpbar");
            }
        }

        void Update()
        {
            //找人
            var people = FindPeople();
            if (people != null)
            {
                // A nearby person takes priority over the player every frame.
                _target = people.position;
            }
            else if (PursuitZombiePlayer.Inst)
            {
                _target = PursuitZombiePlayer.Inst.transform.position;
            }
            //转向
            transform.LookAt(_target);
            //移动
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        }
        /// <summary>
        /// 寻找附近的爆炸美女
        /// </summary>
        private Transform FindPeople()
        {
            var crtPeoples = CreatePeoples.Inst;
            if (crtPeoples == null)
                return null;
            var peopleParent = crtPeoples.GetBorn();
            if (peopleParent == null)
                return null;
            foreach (Transform people in peopleParent)
            {
                // Returns the first child within 5 units in child order, not the closest one.
                if (Vector3.Distance(people.position, transform.position) < 5)
                {
                    return people;
                }
            }
            return null;
        }
        /// <summary>
        /// 被人打
        /// </summary>
        public void Hit(SoldierBullet bullet)
        {
            //已死的僵尸不再结算
            if (_hpBar == null || _hp <= 0)
                return;

            _hp -= bullet.GetAtk();
            // The bar shows the remaining fraction, e.g. 25 of 40 HP gives 0.625.
            if (_hpBar!=null) _hpBar.Value = (float)_hp / _totalHp;
            // Effects run before the death check, so a killing Flash bullet can still chain.
            EffectHandler(bullet);
            if (_hp > 0)
                return;
            //死
            ShowDeadFx();
            // Destroy is deferred to the end of the frame, so the coin and kill lines below still
            // run.
            Destroy(gameObject);
            PursuitZombieMainUI.AddCoin(Coin);
            PursuitZombieMainUI.AddKill(1);
        }

        /// <summary>
        /// 效果
        /// </summary>
        private void EffectHandler(SoldierBullet bullet)
        {
            // CastCount 0 and 1 spawn a follow-up bullet with the count plus one, so a chain holds
            // at most two extra bullets.
            if (bullet.Effect == EffectType.Flash &&
                bullet.CastCount < 2)
            {
                PzCast(bullet);
            }
        }

        private void PzCast(SoldierBullet bullet)
        {
            var prefab = PursuitZombieList.Inst.Bullet(bullet.RoleType);
            if (prefab == null)
            {
                Debug.LogError("prefab null");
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
            // The chained bullet starts at this zombie's x and z, keeping the pooled object's own
            // height.
            go.transform.position = new Vector3(transform.position.x, go.transform.position.y, transform.position.z);
            var zombie = FindZombie();
            var cast = go.GetComponent<SoldierBullet>();
            if (cast != null && zombie != null)
            {
                var target = new Vector3(zombie.position.x, go.transform.position.y, zombie.position.z);
                cast.Fire(target);
                cast.RoleType = bullet.RoleType;
                cast.Cast = this;
                // The incremented count is what limits the chain in EffectHandler on the next hit.
                cast.CastCount = bullet.CastCount + 1;
            }
        }

        private Transform FindZombie()
        {
            if (ZombieCreate.Inst == null)
                return null;
            var zombies = ZombieCreate.Inst.GetZombies();
            if (zombies == null)
                return null;
            // Linear scan for the nearest child of the Zombies parent, skipping this zombie
            // itself.
            var distance = float.MaxValue;
            Transform result = null;
            foreach (Transform z in zombies)
            {
                if (z == transform)
                    continue;
                var d = Vector3.Distance(z.position, transform.position);
                if (d < distance)
                {
                    result = z;
                    distance = d;
                }
            }
            return result;
        }

        private void ShowDeadFx()
        {
            var prefab = PursuitZombieList.Inst.ZombieDeadFx;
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
            // Death effects gather under ZombieCreate's DeadFxs child when it exists; otherwise
            // they stay at the scene root.
            if (ZombieCreate.Inst != null && ZombieCreate.Inst.GetDeadFxs() != null)
                go.transform.SetParent(ZombieCreate.Inst.GetDeadFxs());
            go.transform.position = transform.position;
        }
    }
}
