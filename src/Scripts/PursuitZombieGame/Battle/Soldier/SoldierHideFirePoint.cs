/*
 * Deactivates its own GameObject on Start, so the marker is hidden while the game runs; Update
 * does nothing.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Soldier
{
    public class SoldierHideFirePoint : MonoBehaviour
    {
        void Start()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {

        }
    }
}
