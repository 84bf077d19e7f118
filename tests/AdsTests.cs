/*
 * Checks the game's ad calls through the log and times the player's invincibility effect. The
 * constructor subscribes OnLog to the static Application.logMessageReceived event, and Dispose
 * unsubscribes it. xUnit builds a fresh instance for each test, so each test collects only the
 * "[ad]" lines written while it ran. Each test drives the game with the GameTest helpers and Host
 * frames, then compares the collected lines with the ads it expects.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdsTests : GameTest, IDisposable
    {
        // The lines the ad stand-ins write when an ad plays.
        private readonly List<string> _ads = new List<string>();

        public AdsTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public void Dispose() => Application.logMessageReceived -= OnLog;

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Only lines that start with "[ad]" are kept, so other log output does not disturb the
            // expected lists.
            if (condition.StartsWith("[ad]")) _ads.Add(condition);
        }

        [Fact]
        public void TheRewardButtonShowsAndAWatchedAdPays200Coins()
        {
            Assert.True(Active("MainCanvas/Main/btnReward"));
            Assert.Equal("+200", Text("MainCanvas/Main/btnReward/txtCoin"));
            // One click must play the rewarded video once and leave the coin count at 200.
            Click("MainCanvas/Main/btnReward");
            Assert.Equal(new[] { "[ad] Unity Ads rewardedVideo played to its end" }, _ads);
            Assert.Equal(200, PursuitZombieMainUI.GetCoin());
            // The reward is the amount set on RewardedVideoUI.
            Find<RewardedVideoUI>("MainUI").AddCoint = 50;
            // With AddCoint set to 50, the second click adds 50, so 200 + 50 = 250.
            Click("MainCanvas/Main/btnReward");
            Assert.Equal(250, PursuitZombieMainUI.GetCoin());
            // Ads keeps the log and draws it over the screen.
            Assert.Contains(Host.Labels, label => label.Contains("[Log] : [ad] Unity Ads rewardedVideo"));
        }

        [Fact]
        public void AgainShowsAnAdOnEveryThirdGameOverThenLeavesOnTheNextClick()
        {
            int adGameOvers = 0;
            // Across three runs that end in a game over, exactly one must show the ad on its first
            // Again click.
            for (int run = 0; run < 3; run++)
            {
                StartRun();
                LoseTheLastSoldier();
                Click("GameCanvas/Gameover/btnAgain");
                // If the scene is still game_0 after Again, the ad was shown and the Gameover
                // panel stays up; a second Again click then leaves for Main.
                if (Scene == "game_0")
                {
                    adGameOvers++;
                    Assert.True(Active("GameCanvas/Gameover"));
                    Click("GameCanvas/Gameover/btnAgain");
                }
                Assert.Equal("Main", Scene);
            }
            Assert.Equal(1, adGameOvers);
            Assert.Equal(new[] { "[ad] Unity Ads video played to its end" }, _ads);
        }

        [Fact]
        public void TheIdleAdComes10SecondsIntoTheMenuUnlessThePlayerTouches()
        {
            // No ad may come within 480 frames, and one must come by frame 510, a window around
            // the ten seconds in the test's name.
            Host.Frame(480);
            Assert.Empty(_ads);
            Host.Frame(30);
            Assert.Single(_ads);

            // Reloading Main restarts the idle wait. A press and release on the screen one frame
            // in must stop it, so 600 more frames, past the 510 that sufficed before, bring no
            // second ad.
            Host.Load("Main");
            Host.Frame();
            Host.Press(540, 960);
            Host.Frame();
            Host.Release();
            Host.Frame(600);
            Assert.Single(_ads);
        }

        [Fact]
        public void AnAdComes200FramesIntoAPause()
        {
            StartRun();
            Click("GameCanvas/Main/btnPause");
            // The pause ad must come between 190 and 210 frames after the pause click.
            Host.Frame(190);
            Assert.Empty(_ads);
            Host.Frame(20);
            Assert.Single(_ads);
        }

        [Fact]
        public void InvincibilityShowsItsEffectWithThePlayerAndEndsOnTime()
        {
            StartRun();
            PursuitZombiePlayer.Inst.SetInvincible(3);
            // The effect is found as a child of the player by the name its clone takes.
            Transform fx = PursuitZombiePlayer.Inst.transform.Find("InvincibleFx(Clone)");
            Assert.True(fx.gameObject.activeSelf);
            // The checks at 140 and 160 frames bracket the end of the 3 units of invincibility:
            // still on at the first, off with its effect hidden at the second.
            Host.Frame(140);
            Assert.True(PursuitZombiePlayer.Inst.Invincible);
            // The effect must sit at the player's world position.
            Assert.Equal(PursuitZombiePlayer.Inst.transform.position, fx.position);
            Host.Frame(20);
            Assert.False(PursuitZombiePlayer.Inst.Invincible);
            Assert.False(fx.gameObject.activeSelf);
        }
    }
}
