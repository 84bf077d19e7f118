/*
 * Gives an obstacle hit points and reacts to damage. Each hit makes it jitter sideways for ten
 * physics steps. When its hit points reach zero it spawns an explosion effect, destroys itself and
 * releases survivors through CreatePeoples. The _createPeople flag limits survivor release to at
 * most once per obstacle.
 */
using Assets.Scripts.PursuitZombieGame.Battle.People;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Obstacle
{
    public class PursuitZombieObstacle : MonoBehaviour
    {
        public int Hp = 20;

        private int _hp;
        private int _shake;
        private Vector3 _pos;
        private bool _createPeople;

        void Start()
        {
            this._hp = this.Hp;
            // The shake origin: every jitter is an offset from this spot, so the obstacle never
            // drifts.
            this._pos = this.transform.position;
            this._createPeople = false;
        }

        void FixedUpdate()
        {
            if (_shake <= 0)
            {
                return;
            }
            _shake--;
            // Only x is offset, by up to 0.1 either way.
            this.transform.position = _pos + new Vector3(Random.Range(-0.1f, 0.1f), 0, 0);
        }

        public void Hit(int atk)
        {
            // Each hit restarts the shake count rather than adding to it.
            _shake = 10;
            float rand = UnityEngine.Random.Range(0f, 1f);
            if(rand > 1f)
            {
                this.CreatePeople();
            }

            // Example: with Hp 20 and attack 3, the obstacle takes seven hits, and the seventh
            // leaves _hp at -1.
            _hp -= atk;

            if (_hp > 0)
            {
                return;
            }

            this.ShowBomb();
            // Destroy takes effect at the end of the frame, so CreatePeople below still reads a
            // valid position.
            GameObject.Destroy(this.gameObject);
            this.CreatePeople();
        }

        private void CreatePeople()
        {
            if(_createPeople)
            {
                return;
            }
            _createPeople = true;
            if(CreatePeoples.Inst != null)
            {
                CreatePeoples.Inst.CreatePeople(this.transform.position);
            }
            
        }

        private void ShowBomb()
        {
            GameObject fx = PursuitZombieList.Inst.ObstacleBombFx;
            if (fx == null)
            {
                Debug.LogError("");
                return;
            }

            GameObject go = BattlePool.Spawn(fx);

            if (go == null)
            {
                Debug.LogError("");
                return;
            }

            // If the obstacle spawner or its DeadFxs child is absent, the effect stays unparented
            // but is still placed.
            if (CreateObstacles.Inst != null && CreateObstacles.Inst.GetDeadFxs() != null)
            {
                go.transform.SetParent(CreateObstacles.Inst.GetDeadFxs());
            }
            go.transform.position = this.transform.position;
        }
    }
}
