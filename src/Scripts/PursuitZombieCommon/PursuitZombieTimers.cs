/*
 * Keeps one lazily created, shared list of callback timers that Update advances by Unity's frame
 * delta time. Add appends a timer, and Remove and Exists match timers by delegate equality, so the
 * same method on another object does not match. Remove only flags timers; flagged timers are
 * purged at the end of the next Update pass. Creating the instance also creates a GameObject
 * carrying a TimersEngine component that is kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.PursuitZombieCommon
{
  public class PursuitZombieTimers
  {
    private static PursuitZombieTimers _inst;
    private readonly List<Timer> _timers = new List<Timer>();

    public static PursuitZombieTimers Inst
    {
      get
      {
        if (PursuitZombieTimers._inst == null)
        {
          PursuitZombieTimers._inst = new PursuitZombieTimers();
          GameObject engine = new GameObject("TimersEngine");
          engine.AddComponent<TimersEngine>();
          Object.DontDestroyOnLoad(engine);
        }
        return PursuitZombieTimers._inst;
      }
    }

    public void Add(float interval, int repeat, TimerCallback callback, object param = null)
    {
      Timer timer = new Timer();
      timer.Set(interval, repeat, callback, param);
      this._timers.Add(timer);
    }

    public void Remove(TimerCallback callback)
    {
      foreach (Timer timer in this._timers)
      {
        if (timer.callback == callback)
          timer.deleted = true;
      }
    }

    public bool Exists(TimerCallback callback)
    {
      return this._timers.Exists(timer => !timer.deleted && timer.callback == callback);
    }

    public void Update()
    {
      // Iterates over a copy so a callback can add timers without breaking the enumeration.
      foreach (Timer timer in this._timers.ToArray())
      {
        if (timer.deleted)
          continue;
        timer.elapsed += Time.deltaTime;
        if (timer.elapsed < timer.interval)
          continue;
        // Subtracting instead of zeroing keeps the overshoot: a 1 s timer at 1.2 s starts its next
        // cycle at 0.2 s. At most one firing happens per frame.
        timer.elapsed -= timer.interval;
        // A repeat of 0 or less never runs out. With repeat 1 the timer is flagged deleted before
        // its single callback runs.
        if (timer.repeat > 0 && --timer.repeat == 0)
          timer.deleted = true;
        timer.callback(timer.param);
      }
      this._timers.RemoveAll(timer => timer.deleted);
    }
  }
}
