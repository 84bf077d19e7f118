/*
 * Declares the callback signature and the per-timer record used by PursuitZombieTimers, plus a
 * MonoBehaviour that drives that timer system by calling its Update once per rendered frame.
 */
using UnityEngine;

namespace Assets.Scripts.PursuitZombieCommon
{
    public delegate void TimerCallback(object param);

    // 存储定时器相关参数的类
    class Timer
    {
        public float interval;
        public int repeat;
        public TimerCallback callback;
        public object param;
        public float elapsed;
        public bool deleted;

        public Timer()
        {
        }

        /// <summary>
        /// Set does not touch elapsed or deleted.
        /// </summary>
        public void Set(float interval, int repeat, TimerCallback callback, object param)
        {
            this.interval = interval;
            this.repeat = repeat;
            this.callback = callback;
            this.param = param;
        }
    }

    // 引擎
    class TimersEngine : MonoBehaviour
    {
        void Update()
        {
            PursuitZombieTimers.Inst.Update();
        }
    }
}
