/*
 * Spawns a random obstacle prefab at a random child of "Born" every CreateTime seconds. It parents
 * the obstacle under "Obstacles" and attaches PursuitZombieObstacle so it can be shot. It also
 * exposes the "DeadFxs" child, which obstacles use as the parent for their explosion effects. All
 * three children are looked up by name once, at Start.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Obstacle
{
    public class CreateObstacles : MonoBehaviour
    {
        public static CreateObstacles Inst;

        public float CreateTime = 10f;

        private Transform _createPoints;
        private Transform _parent;
        private float _time;
        private Transform _deadFxs;

        // Use this for initialization
        void Start()
        {
            Inst = this;
            _createPoints = this.transform.Find("Born");
            _parent = this.transform.Find("Obstacles");
            // Starting the timer at the current time makes the first obstacle appear on the first
            // physics step.
            _time = Time.time;
            _deadFxs = this.transform.Find("DeadFxs");
        }

        void FixedUpdate()
        {
            if (_createPoints == null || _parent == null)
            {
                Debug.LogError("_createPoints == null || _parent == null");
                return;
            }
            if (_time > Time.time)
            {
                return;
            }

            // The next spawn is scheduled before the spawn-point checks, so a failed attempt still
            // waits a full CreateTime before retrying.
            _time = Time.time + this.CreateTime;

            if (_createPoints.childCount < 1)
            {
                Debug.LogError("_createPoints.childCount < 1");
                return;
            }
            // Integer Random.Range excludes the maximum, so with 3 points the index is 0, 1 or 2.
            int index = Random.Range(0, _createPoints.childCount);
            Transform createPoint = _createPoints.GetChild(index);
            if (createPoint == null)
            {
                return;
            }
            this.CreateObstacle(createPoint);
        }

        private void CreateObstacle(Transform createPoint)
        {
            GameObject[] obstacles = PursuitZombieList.Inst.Obstacles;
            if (obstacles == null || obstacles.Length == 0)
            {
                Debug.LogError("");
                return;
            }
            int roleIndex = Random.Range(0, obstacles.Length);
            GameObject gobj = GameObject.Instantiate(obstacles[roleIndex]);
            if (gobj == null)
            {
                Debug.LogError("");
                return;
            }
            
            gobj.transform.SetParent(_parent);
            gobj.transform.position = createPoint.position;

            // The component is added after placement, so its Start records the spawn position as
            // the shake origin.
            gobj.AddComponent<PursuitZombieObstacle>();
        }

        public Transform GetDeadFxs()
        {
            return _deadFxs;
        }
    }
}
