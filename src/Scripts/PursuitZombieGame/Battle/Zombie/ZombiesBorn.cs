/*
 * Moves its transform forward along local z every physics step at the player's Speed value; Start
 * is empty.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Zombie
{
    public class ZombiesBorn : MonoBehaviour
    {
        void Start()
        {

        }

        void FixedUpdate()
        {
            if (PursuitZombiePlayer.Inst != null)
                transform.Translate(Vector3.forward * Time.deltaTime * PursuitZombiePlayer.Inst.Speed);
        }
    }
}
