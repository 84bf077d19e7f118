/*
 * Scene singleton that creates a random survivor prefab at a given world position. It parents the
 * survivor under its "Born" child and adds PeopleAI so it heads for the player. It also exposes
 * the "Born" and "DeadFxs" children, found by name at Start.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.People
{
    public class CreatePeoples : MonoBehaviour
    {
        public static CreatePeoples Inst;

        private Transform _born;
        private Transform _deadFxs;

        // Use this for initialization
        void Start()
        {
            Inst = this;
            _born = this.transform.Find("Born");
            _deadFxs = this.transform.Find("DeadFxs");
        }
        
        public void CreatePeople(Vector3 pos)
        {
            GameObject[] peoples = PursuitZombieList.Inst.Peoples;
            if (peoples == null || peoples.Length == 0)
            {
                Debug.LogError("");
                return;
            }
            int roleIndex = Random.Range(0, peoples.Length);
            GameObject gobj = GameObject.Instantiate(peoples[roleIndex]);
            if (gobj == null)
            {
                Debug.LogError("");
                return;
            }

            // The position is assigned after parenting, so pos stays a world position whatever
            // Born's transform is.
            gobj.transform.SetParent(_born);
            gobj.transform.position = pos;

            gobj.AddComponent<PeopleAI>();
        }
        
        public Transform GetBorn()
        {
            return _born;
        }

        public Transform GetDeadFxs()
        {
            return _deadFxs;
        }
    }
}
