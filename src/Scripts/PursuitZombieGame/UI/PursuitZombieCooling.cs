/*
 * Skill cooldown shared by all instances through the static _time deadline. Trigger starts a
 * TotalTime-second cooldown when none is running and reports whether it did. Each instance's
 * Update shows the remaining fraction in its Image's fillAmount. Start resets the deadline to now,
 * so the skill is ready and the fill is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieGame.UI
{
    public class PursuitZombieCooling : MonoBehaviour
    {
        /// <summary>
        /// 冷却时间
        /// </summary>
        public const float CoolingTime = 6f;
        private static float _time;
        public Image Cooling;
        /// <summary>
        /// Static and writable, so a change here alters the cooldown for every instance and for
        /// Trigger.
        /// </summary>
        public static float TotalTime= CoolingTime;

        void Start()
        {
            if (Cooling==null)
            {
                Cooling = GetComponent<Image>();
                if(Cooling == null)
                {
                    Debug.LogError(string.Empty);
                    return;
                }
            }
            //开始冷却
            _time = Time.time;
            Cooling.fillAmount = 0f;
        }

        void Update()
        {
            if(Cooling == null)
            {
                return;
            }
            // Once the deadline passes, Update stops writing and fillAmount stays at its last
            // value.
            if (Time.time>_time)
            {
                return;
            }
            // Remaining fraction: with TotalTime 6 and 1.5 s left, fillAmount is 0.25.
            float i = (_time - Time.time) / TotalTime;
            Cooling.fillAmount = i;
        }

        public static bool Trigger()
        {
            // While a cooldown is running, the call is refused and the deadline is left unchanged.
            if (Time.time < _time)
            {
                return false;
            }
            _time = Time.time + TotalTime;
            return true;
        }
    }
}
