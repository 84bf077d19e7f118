/*
 * Zombie spawner singleton: after a 2 s start delay it spawns one zombie every CreateTime*0.5 to
 * CreateTime seconds. After each batch it pauses RoundTime seconds and advances the round. Batch
 * size depends on score, and the round count picks the prefab set: Zombies for counts 0 and 1,
 * then Boss1, Boss2 and Boss3. Each zombie is parented under the Zombies child and gets a
 * ZombieCollider and its round number. ZombieAI also uses the Zombies and DeadFxs children found
 * in Start.
 */
using Assets.Scripts.PursuitZombieGame.Battle.Bullet;
using Assets.Scripts.PursuitZombieGame.UI;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Zombie
{
    public class ZombieCreate : MonoBehaviour
    {
        public static ZombieCreate Inst;
        public float RoundTime = 10f;
        public float CreateTime = 0.5f;
        private Transform _zombiesParent;
        private Transform _bornPos;
        private Transform _deadFxs;
        private float _time;

        private int _createCount;
        private int _roundCount;

        void Start()
        {
            Inst = this;
            _bornPos = transform.Find("Born");
            _zombiesParent = transform.Find("Zombies");
            // The first spawn waits 2 s after Start.
            _time = Time.time + 2f;
            _deadFxs = transform.Find("DeadFxs");
            if (PursuitZombieScores.Inst)
            {
                // Batch size is 10 + (score / 10) % 30, so it wraps between 10 and 39: score 125
                // gives 22, score 300 gives 10 again.
                _createCount = 10 + (PursuitZombieScores.Inst.GetScore() / 10) % 30;
            }
            else
            {
                _createCount = 10;
            }
        }

        void FixedUpdate()
        {
            if (_time > Time.time)
                return;
            _time = Time.time + Random.Range(CreateTime * 0.5f, CreateTime);
            // A counter of 10 spawns on ten ticks (9 down to 0). The eleventh tick goes negative,
            // refills the counter and advances the round, still spawns one zombie from the new
            // round's set, then waits RoundTime.
            _createCount -= 1;
            if (_createCount < 0)
            {
                _time = Time.time + RoundTime;
                if (PursuitZombieScores.Inst)
                {
                    _createCount = 10 + (PursuitZombieScores.Inst.GetScore() / 10) % 30;
                }
                else
                {
                    _createCount = 10;
                }
                _roundCount += 1;
            }
            // Round counts 0 and 1 both use the common set, 2 uses Boss1, 3 uses Boss2 and 4 or
            // more use Boss3.
            if (_roundCount <= 1)
            {
                CreateZombie(null, PursuitZombieList.Inst.Zombies);
            }
            else if (_roundCount <= 2)
            {
                CreateZombie(null, PursuitZombieList.Inst.Boss1);
            }
            else if (_roundCount <= 3)
            {
                CreateZombie(null, PursuitZombieList.Inst.Boss2);
            }
            else
            {
                CreateZombie(null, PursuitZombieList.Inst.Boss3);
            }
        }

        public void Restart()
        {
            // Only spawned zombies are removed; the timer, batch counter and round count keep
            // their values.
            foreach (Transform i in _zombiesParent)
            {
                GameObject.Destroy(i.gameObject);
            }
        }

        public void CreateZombie(Transform position = null,  GameObject[] prefabs = null)
        {
            if (prefabs == null)
            {
                prefabs = PursuitZombieList.Inst.Zombies;
            }
            if (prefabs == null || prefabs.Length == 0)
            {
                Debug.LogError(string.Empty);
                return;
            }
            // The integer overload of Random.Range excludes the upper bound, so every index is
            // valid.
            var index = Random.Range(0, prefabs.Length);
            var prefab = prefabs[index];
            var go = GameObject.Instantiate(prefab);
            if (go == null)
            {
                Debug.LogError(string.Empty);
                return;
            }
            go.transform.SetParent(_zombiesParent);
            if (position == null)
            {
                // Without a given position, x is picked within ±Born.localScale.x of Born's x, z
                // comes from Born, and y is kept from the prefab.
                var w = _bornPos.localScale.x;
                var x = _bornPos.position.x + Random.Range(-w, w);
                var p = new Vector3(x, go.transform.position.y, _bornPos.position.z);
                go.transform.position = p;
            }
            else
            {
                go.transform.position = position.position;
            }

            // The collider is added at runtime, so zombie prefabs do not need ZombieCollider
            // themselves.
            go.AddComponent<ZombieCollider>();
            var ai = go.GetComponent<ZombieAI>();
            if (ai)
            {
                // ZombieAI reads Round in its Start, which runs after this method returns.
                ai.Round = _roundCount;
            }
        }

        public Transform GetDeadFxs()
        {
            return _deadFxs;
        }

        public Transform GetZombies()
        {
            return _zombiesParent;
        }
    }
}
