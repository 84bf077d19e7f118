/*
 * Keeps an endless road ahead of the player. It holds up to eight road pieces as children, laid
 * end to end along z. Each physics step it destroys any piece more than 10 units behind the
 * player, then tops the count back up to eight. _curZ is where the next piece starts, advanced by
 * each piece's rendered length.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle
{
    public class PursuitZombieRoads : MonoBehaviour
    {
        public static PursuitZombieRoads Inst;

        private float _curZ;

        // Use this for initialization
        void Start()
        {
            Inst = this;
            this.Restart();
        }

        void FixedUpdate()
        {
            if(PursuitZombiePlayer.Inst == null)
            {
                return;
            }
            // Destroy is deferred to the end of the frame, so the CreateRoads call right after
            // still counts these pieces, and they are replaced on the next step.
            foreach (Transform child in this.transform)
            {
                if ((child.position.z + 10) < PursuitZombiePlayer.Inst.transform.position.z)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            CreateRoads();
        }

        public void Restart()
        {
            foreach (Transform child in this.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            // The old pieces still count as children until the frame ends, so a restart with
            // pieces present refills from z 0 on the next physics step.
            _curZ = 0;
            CreateRoads();
        }

        private void CreateRoads()
        {
            // Example: 6 children left gives createCount 2; more than 8 gives a negative count,
            // and the loop does not run.
            int createCount = 8 - this.transform.childCount;
            for (int i = 0; i < createCount; i++)
            {
                CreateRoad();
            }
        }

        private int GetLoopCount()
        {
            return 1;
        }

        private void CreateRoad()
        {
            GameObject go = GetRandomRoad();
            if (go == null)
            {
                return;
            }
            go.transform.localRotation = new Quaternion();
            // Pieces are placed locally on this object, e.g. pieces 20 long sit at z 0, 20 and 40.
            go.transform.localPosition = new Vector3(0, 0, _curZ);

            Renderer render = go.GetComponent<Renderer>();
            // A piece without a Renderer does not advance _curZ, so the next piece starts at the
            // same spot.
            if (render == null)
            {
                return;
            }
            // bounds is in world space, so the length includes any scaling.
            float z = render.bounds.size.z;
            _curZ += z;
        }

        private GameObject GetRandomRoad()
        {
            GameObject[] roads = PursuitZombieList.Inst.Roads;
            if (roads == null || roads.Length == 0)
            {
                Debug.LogError("");
                return null;
            }
            int roleIndex = Random.Range(0, roads.Length);
            GameObject gobj = GameObject.Instantiate(roads[roleIndex]);
            gobj.transform.SetParent(this.transform);
            return gobj;
        }
    }
}
