/*
 * Handles a bullet's trigger contacts: zombies get the whole bullet through ZombieAI.Hit, and
 * obstacles get its attack value. Either kind of hit spawns the soldier's impact effect and
 * returns the bullet to the pool. Targets are told apart by whether the other object's name
 * contains "zombie" or "obstacle"; anything else is passed through untouched.
 */
using Assets.Scripts.PursuitZombieGame.Battle.Obstacle;
using Assets.Scripts.PursuitZombieGame.Battle.Zombie;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieGame.Battle.Bullet
{
    public class SoldierBulletCollider : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            SoldierBullet bullet = this.GetComponent<SoldierBullet>();
            if (bullet == null)
            {
                Debug.LogError("");
                return;
            }

            bool showBomb = false;

            if (other.name.Contains("zombie"))
            {
                ZombieAI zombie = other.GetComponent<ZombieAI>();

                // When the zombie is the bullet's Cast there is no damage and no despawn, so the
                // bullet flies on through it.
                if (bullet.Cast == zombie)
                {

                }
                else
                {
                    if (zombie != null)
                    {
                        zombie.Hit(bullet);
                        showBomb = true;
                    }
                    else
                    {
                        Debug.LogError(other.name);
                    }
                }
            }
            else if (other.name.Contains("obstacle"))
            {
                PursuitZombieObstacle obstacle = other.GetComponent<PursuitZombieObstacle>();
                if (obstacle != null)
                {
                    // Obstacles receive the upgraded attack from GetAtk.
                    obstacle.Hit(bullet.GetAtk());

                    showBomb = true;
                }
                else
                {
                    Debug.LogError(other.name);
                }
            }

            if (showBomb)
            {
                // The effect is placed at the bullet's current position, so it is spawned before
                // the bullet is returned.
                this.ShowBomb(bullet);
                BattlePool.Despawn(this.gameObject);
            }
        }

        private void ShowBomb(SoldierBullet bullet)
        {
            GameObject fx = PursuitZombieList.Inst.BulletBoom(bullet.RoleType);
            if (fx == null)
            {
                Debug.LogError("");
                return;
            }

            GameObject go = BattlePool.Spawn(fx);

            if(go == null)
            {
                Debug.LogError("");
                return;
            }

            // Without the SoldierBulletBombs singleton the effect is left unparented but is still
            // positioned.
            if(SoldierBulletBombs.Inst)
            {
                go.transform.SetParent(SoldierBulletBombs.Inst.transform);
            }
            go.transform.position = this.transform.position;
        }
    }
}
