/*
 * Tests the shared timer list, the battle object pool, the sound player and the self-destroying
 * ExistTime component. The constructor calls Host.Reset before each test, and the assembly
 * attribute runs tests one at a time because that state is static. The timer tests register
 * callbacks on PursuitZombieTimers.Inst, step frames with Host.Frame, and read what the callbacks
 * appended to _fired, in order. The pool tests spawn and despawn copies of a Host prefab through
 * BattlePool and check which object comes back.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.PursuitZombieCommon;
using Assets.Scripts.PursuitZombieGame.Battle;
using UnityEngine;
using Xunit;

// The game keeps static state, so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Holds each param passed to Fire, in firing order.
        /// </summary>
        private readonly List<object> _fired = new List<object>();

        public CommonTests()
        {
            Host.Reset();
        }

        private void Fire(object param) => _fired.Add(param);

        [Fact]
        public void TimersFireAfterTheirIntervalAsOftenAsAsked()
        {
            PursuitZombieTimers.Inst.Add(0.09f, 1, Fire, "once");
            PursuitZombieTimers.Inst.Add(0.09f, 2, Fire, "twice");
            // Both timers share the 0.09 interval: after four frames neither has fired, and the
            // fifth frame fires both, in the order they were added.
            Host.Frame(4);
            Assert.Empty(_fired);
            Host.Frame(1);
            Assert.Equal(new object[] { "once", "twice" }, _fired);
            // Twenty more frames give the repeat-2 timer its second and last firing; the repeat-1
            // timer stays at one.
            Host.Frame(20);
            Assert.Equal(new object[] { "once", "twice", "twice" }, _fired);
            Assert.False(PursuitZombieTimers.Inst.Exists(Fire));
        }

        [Fact]
        public void RepeatZeroRunsUntilRemovedAndAPauseHoldsIt()
        {
            PursuitZombieTimers.Inst.Add(0.09f, 0, Fire);
            Host.Frame(50);
            // Repeat 0 keeps firing: 11 calls in 50 frames.
            Assert.Equal(11, _fired.Count);
            // A fresh delegate is passed here, so the timer must match it by delegate equality
            // (same target and method), not by the instance that was registered.
            Assert.True(PursuitZombieTimers.Inst.Exists(new TimerCallback(Fire)));
            // With timeScale at 0 the timer must not advance, so 50 frames add no call.
            Time.timeScale = 0;
            Host.Frame(50);
            Assert.Equal(11, _fired.Count);
            Time.timeScale = 1;
            // The scale is restored before Remove, so the count staying at 11 shows the removal
            // took effect, not the pause.
            PursuitZombieTimers.Inst.Remove(new TimerCallback(Fire));
            Host.Frame(50);
            Assert.Equal(11, _fired.Count);
            Assert.False(PursuitZombieTimers.Inst.Exists(Fire));
        }

        [Fact]
        public void ACallbackMayRemoveItselfAndAddAnother()
        {
            // Set to null first so the lambda can capture the variable and pass itself to Remove.
            TimerCallback self = null;
            self = param =>
            {
                _fired.Add("self");
                PursuitZombieTimers.Inst.Remove(self);
                PursuitZombieTimers.Inst.Add(0.02f, 1, Fire, "added");
            };
            PursuitZombieTimers.Inst.Add(0.02f, 0, self);
            Host.Frame(5);
            // A second "self" would mean removing itself inside its own callback failed; "added"
            // shows a timer added during a callback still runs.
            Assert.Equal(new object[] { "self", "added" }, _fired);
        }

        [Fact]
        public void PoolReusesDespawnedCopiesOnce()
        {
            GameObject prefab = Host.Prefab("fx");
            var parent = new GameObject("Fxs").transform;
            // Preload makes one copy under parent, so the first Spawn hands out that copy and the
            // second must create a new object.
            BattlePool.Preload(prefab, 1, parent);
            GameObject first = BattlePool.Spawn(prefab);
            Assert.Same(parent, first.transform.parent);
            Assert.True(first.activeSelf);
            GameObject second = BattlePool.Spawn(prefab);
            Assert.NotSame(first, second);

            BattlePool.Despawn(first);
            // Despawning the same copy twice must still hand it out only once: the next Spawn
            // returns it, and the one after returns another object.
            BattlePool.Despawn(first);
            Assert.False(first.activeSelf);
            Assert.Same(first, BattlePool.Spawn(prefab));
            Assert.NotSame(first, BattlePool.Spawn(prefab));
        }

        [Fact]
        public void PoolPassesOverDestroyedCopiesAndForgetsOnClear()
        {
            GameObject prefab = Host.Prefab("fx");
            GameObject copy = BattlePool.Spawn(prefab);
            BattlePool.Despawn(copy);
            Object.Destroy(copy);
            // The frame lets the destroy take effect; Spawn must then skip the destroyed copy and
            // return a live object.
            Host.Frame();
            GameObject next = BattlePool.Spawn(prefab);
            Assert.True(next);

            BattlePool.Despawn(next);
            BattlePool.Clear();
            // Clear empties the pool, so Spawn makes a new copy instead of returning next.
            Assert.NotSame(next, BattlePool.Spawn(prefab));
            // After Clear the pool no longer knows the copy, so a Despawn destroys it.
            BattlePool.Despawn(next);
            Host.Frame();
            // The implicit bool operator reads false for a destroyed object, so this checks that
            // the Despawn destroyed it.
            Assert.False(next);
        }
    
        [Fact]
        public void PlaySoundPlaysAClipFromResourcesAndLogsAMissingOne()
        {
            var errors = new List<string>();
            Application.LogCallback log = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error) errors.Add(condition);
            };
            Application.logMessageReceived += log;
            try
            {
                PlaySound sound = new GameObject("sound").AddComponent<PlaySound>();
                sound.Play("shoot");
                Assert.Equal("shoot", sound.GetComponent<AudioSource>().clip.name);
                sound.Play("missing");
                // The missing clip must log exactly one error, whose text is the Resources path
                // Sounds/missing.
                Assert.Equal(new[] { "Sounds/missing" }, errors);
            }
            finally
            {
                // The handler is removed in finally, so a failed assertion leaves no handler on
                // the static event for later tests.
                Application.logMessageReceived -= log;
            }
        }

        [Fact]
        public void ExistTimeDestroysItsObjectAfterItsTime()
        {
            var go = new GameObject("shortLived");
            go.AddComponent<ExistTime>().Time = 1;
            // With Time set to 1, the object must still exist after 45 frames and be gone after
            // 55.
            Host.Frame(45);
            Assert.True(go);
            Host.Frame(10);
            Assert.False(go);
        }
    }
}
