/*
 * Drives the squad: the player object moves forward along z at Speed. While the screen is pressed,
 * it raycasts the press point into the scene, moves the "Shoot" marker there and sets Fire.
 * Soldiers are created as children of "Soldiers", and each gets the Shoot marker as its aim point
 * plus its soldier type. SetInvincible switches invincibility on, and a PursuitZombieTimers
 * callback switches it off. Other scripts reach this object through the static Inst, which is null
 * until Start runs.
 */
using Assets.Scripts.PursuitZombieCommon;
using Assets.Scripts.PursuitZombieGame.Battle.Soldier;
using Assets.Scripts.PursuitZombieMain;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.PursuitZombieGame.Battle
{
    public class PursuitZombiePlayer : MonoBehaviour
    {
        public static PursuitZombiePlayer Inst;

        public float Speed = 1;
        public bool Fire;
        public bool Invincible { get; set; }
        /// <summary>
        /// The number of soldiers currently under the Soldiers child.
        /// </summary>
        public int GetSoldierCount
        {
            get
            {
                return _soldiers.childCount;
            }
        }

        private Transform _shoot;
        private Vector3 _shootPos;
        private Transform _soldiers;

        void Start()
        {
            Inst = this;
            _shoot = this.transform.Find("Shoot");
            _soldiers = this.transform.Find("Soldiers");

            // Searching from the top type down finds the highest index whose
            // UpgradeSoldier.UnlockKills value is below the kill count; if none qualifies, the index
            // stays 0.
            int maxSoldierIndex = 0;
            for(int i = (PursuitZombieList.Inst.Soldiers.Length - 1); i >= 0 ; i--)
            {
                if(UpgradeSoldier.UnlockKills[i] < PursuitZombieMainUI.GetKill())
                {
                    maxSoldierIndex = i;
                    break;
                }
            }

            // One soldier is created per unlocked type, e.g. maxSoldierIndex 2 creates types 0, 1
            // and 2; i % 5 wraps a sixth soldier back to type 0.
            for(int i = 0; i < maxSoldierIndex + 1; i++)
            {
                this.CreateSoldier(i % 5);
            }
        }

        void FixedUpdate()
        {
            this.transform.Translate(Vector3.forward * Time.deltaTime * this.Speed);

            
            // Fire is cleared every step and set again only when a press hits something, so it
            // stays true only while the press continues.
            Fire = false;

            if (Input.GetMouseButton(0) || Input.touchCount > 0)
            {

                // A press while a UI object whose name contains "item" is selected is ignored, and
                // Fire stays false.
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    if (EventSystem.current.currentSelectedGameObject.name.Contains("item"))
                    {
                        return;
                    }
                }
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//摄像机位置发射出一条射线，途径点击的位置
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100))
                {
                    Vector3 pos = hit.point;
                    // The aim point is flattened to y 0, and z is clamped to at least 0, e.g. a
                    // hit at z -3 aims at z 0.
                    _shoot.position = new Vector3(pos.x, 0, pos.z < 0 ? 0 : pos.z);
                    Fire = true;
                }
            }
        }

        public void CreateSoldier(int index = -1)
        {
            if(PursuitZombieList.Inst == null ||
                PursuitZombieList.Inst.Soldiers == null)
            {
                Debug.LogError("");
                return;
            }

            if(index == -1)
            {
                int maxSoldierIndex = 0;
                for (int i = (PursuitZombieList.Inst.Soldiers.Length - 1); i >= 0; i--)
                {
                    if (UpgradeSoldier.UnlockKills[i] < PursuitZombieMainUI.GetKill())
                    {
                        maxSoldierIndex = i;
                        break;
                    }
                }
                // Integer Random.Range excludes its maximum, so the + 1 keeps the highest unlocked
                // type in reach, as in Start: 2 yields 0, 1 or 2, and 0 yields 0.
                index = UnityEngine.Random.Range(0, maxSoldierIndex + 1);
                Debug.Log("CreateSoldier" + index);
            }

            GameObject soldier = PursuitZombieList.Inst.Avatar(index);
            if (soldier == null)
            {
                Debug.LogError("");
                return;
            }

            GameObject gobj = GameObject.Instantiate(soldier);
            if (gobj == null)
            {
                Debug.LogError("");
                return;
            }
            gobj.transform.SetParent(_soldiers);

            SoldierAI ai = gobj.GetComponent<SoldierAI>();
            if (ai != null)
            {
                // Every soldier aims at the same shared Shoot marker.
                ai.ShootPosition = _shoot;
                ai.RoleType = index;
            }

            // A SoldierCollider is added only when the prefab has none.
            SoldierCollider collider = gobj.GetComponent<SoldierCollider>();
            if (collider == null)
            {
                gobj.AddComponent<SoldierCollider>();
            }
        }
        
        public void SetInvincible(float time = 3)
        {
            Invincible = true;
            // The timer later calls ResetInvinble, which clears the flag.
            PursuitZombieTimers.Inst.Add(time, 1, this.ResetInvinble);
            if(time > 1)
            {
                this.ShowInvincibleFx();
            }
        }

        private void ShowInvincibleFx()
        {
            GameObject fx = PursuitZombieList.Inst.InvincibleFx;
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

            // Parented to the player, the effect moves with it while it lasts.
            go.transform.SetParent(this.transform);
            go.transform.position = this.transform.position;
        }

        private void ResetInvinble(object param)
        {
            Invincible = false;
        }

        public void ResetPosition()
        {
            foreach (Transform child in _soldiers)
            {
                SoldierAI ai = child.GetComponent<SoldierAI>();
                // ReferenceEquals skips only a truly missing component, not Unity's
                // destroyed-object null.
                if (ReferenceEquals(ai, null))
                {
                    continue;
                }
                ai.SetPosition();
            }
        }
    }
}
