/*
 * Reacts to trigger contacts: any collider whose name contains "people" is destroyed, and the
 * player is asked to CreateSoldier(-1). The "zombie" check runs first, so a name containing both
 * words is ignored.
 */
using Assets.Scripts.PursuitZombieGame.Battle;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Soldier
{
    public class SoldierCollider : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.name.Contains("zombie"))
            {
                return;
            }
            if (other.name.Contains("people"))
            {
                GameObject.Destroy(other.gameObject);
                if (PursuitZombiePlayer.Inst != null)
                    PursuitZombiePlayer.Inst.CreateSoldier(-1);
            }
        }
    }
}
