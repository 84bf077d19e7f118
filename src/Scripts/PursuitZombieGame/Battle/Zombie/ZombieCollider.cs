/*
 * Added by ZombieCreate to every spawned zombie. A "people" contact shows a pooled death effect at
 * that person, spawns a new zombie in its place and destroys it. A "soldier" contact while the
 * player is not invincible gives one second of invincibility and resets the player's position. The
 * soldier is replaced by a zombie, and the game ends when the player's soldier count was at most
 * one.
 */
using UnityEngine;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieGame.Battle.People;
using Assets.Scripts.PursuitZombieGame.UI;

namespace Assets.Scripts.PursuitZombieGame.Battle.Zombie
{
    public class ZombieCollider : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.name.Contains("people"))
            {
                ShowDeadFx(other.transform);
                //生成僵尸
                if (ZombieCreate.Inst != null)
                    ZombieCreate.Inst.CreateZombie(other.transform);
                // The destroy comes after CreateZombie because the new zombie copies this
                // transform's position.
                Destroy(other.gameObject);
            }
            else if (other.name.Contains("soldier"))
            {
                if (!PursuitZombiePlayer.Inst.Invincible)
                {
                    // Invincibility stops other zombies touching soldiers in the next second from
                    // taking more soldiers.
                    PursuitZombiePlayer.Inst.SetInvincible(1f);
                    PursuitZombiePlayer.Inst.ResetPosition();
                    //生成僵尸
                    if (ZombieCreate.Inst != null)
                        ZombieCreate.Inst.CreateZombie(other.transform);
                    Destroy(other.gameObject);
                
                    // The count is read before the deferred Destroy removes the soldier, so a
                    // value of 1 means this was the last one.
                    if (PursuitZombiePlayer.Inst.GetSoldierCount <= 1)
                    {
                        //全军覆没
                        PursuitZombieGameUI.Inst.GameOver(true);
                    }
                }
            }
        }

        private void ShowDeadFx(Transform t)
        {
            var prefab = PursuitZombieList.Inst.PeopleDeadFx;
            if (prefab == null)
            {
                Debug.LogError(string.Empty);
                return;
            }
            var go = BattlePool.Spawn(prefab);
            if (go == null)
            {
                Debug.LogError(string.Empty);
                return;
            }
            if (CreatePeoples.Inst != null && CreatePeoples.Inst.GetDeadFxs() != null)
                go.transform.SetParent(CreatePeoples.Inst.GetDeadFxs());
            // The effect is placed at the person's position before that person is destroyed.
            go.transform.position = t.position;
        }
    }
}
