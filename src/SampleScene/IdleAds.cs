/*
 * Schedules OnAds through PursuitZombieTimers whenever the object is enabled. It cancels that call
 * on disable, or as soon as the player presses the mouse or touches the screen.
 */
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;

namespace Assets.SampleScene
{
    /// <summary>
    /// 挂机广告
    /// </summary>
    public class IdleAds : MonoBehaviour
    {
        void OnEnable()
        {
            PursuitZombieTimers.Inst.Add(10.0f,1,OnAds);
        }

        void OnDisable()
        {
            PursuitZombieTimers.Inst.Remove(OnAds);
        }

        void OnAds(object param)
        {
            Ads.Inst.ShowAd(true);
        }

        void Update()
        {
            if (Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                // Once removed, OnAds is not scheduled again until the component is enabled again.
                PursuitZombieTimers.Inst.Remove(OnAds);
            }
        }
    }
}
