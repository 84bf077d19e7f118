/*
 * Moves a survivor forward at Speed while turning every frame to face the player's current
 * position. If no player exists at Start, it first faces the world origin at its own height.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.People
{
    public class PeopleAI : MonoBehaviour
    {
        public float Speed = 1;

        private Vector3 _target;

        void Start()
        {
            if (PursuitZombiePlayer.Inst)
            {
                _target = PursuitZombiePlayer.Inst.transform.position;
            }
            else
            {
                _target = new Vector3(0, this.transform.position.y, 0);
            }

            this.transform.LookAt(_target);
        }

        void Update()
        {
            if (PursuitZombiePlayer.Inst)
            {
                _target = PursuitZombiePlayer.Inst.transform.position;
                // LookAt uses the player's full position, so a difference in height tilts the
                // survivor's movement.
                this.transform.LookAt(_target);
            }
            
            this.transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        }

        public void Hit()
        {
            // A hit simply destroys the survivor.
            GameObject.Destroy(this.gameObject);
        }
    }
}
