/*
 * Drives whole runs in the game scene through the test host and checks what a player would see.
 * Each test starts a run from the main menu, then steers it by pressing screen points, clicking UI
 * paths, placing zombies or firing pooled bullets. It then advances frames until a condition holds
 * or a frame budget runs out. Kills and coins come from the main-menu static stores, so tests seed
 * them before StartRun to set unlocks or check payouts. Objects are found by hierarchy path, so
 * renaming a scene object breaks these lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.PursuitZombieGame;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieGame.Battle.Bullet;
using Assets.Scripts.PursuitZombieGame.Battle.People;
using Assets.Scripts.PursuitZombieGame.Battle.Soldier;
using Assets.Scripts.PursuitZombieGame.Battle.Zombie;
using Assets.Scripts.PursuitZombieGame.UI;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameRunTests : GameTest
    {
        /// <summary>
        /// Read on each use, so every helper sees the player's current position.
        /// </summary>
        private static Transform Player => PursuitZombiePlayer.Inst.transform;

        /// <summary>
        /// Offsets from where the player is now, so zombies and targets land the same distance in
        /// front however far the run has gone.
        /// </summary>
        private static Vector3 Ahead(float x, float z) => Player.position + new Vector3(x, 0, z);

        /// <summary>
        /// A zombie counts as hit once its hp bar reads below 1, so the first point of damage is
        /// enough.
        /// </summary>
        private static bool Hit(Transform zombie) => zombie.Find("HpBar").GetComponent<PursuitZombieHpBar>().Value < 1;

        /// <summary>
        /// Direct children only, so the results follow sibling order under the pooled parents.
        /// </summary>
        private static IEnumerable<Transform> Children(string path) => Host.Find(path).transform.Cast<Transform>();

        /// <summary>
        /// Bullets come from the same pool the game uses, so a returned bullet may be handed out
        /// again, which CommanderBulletsHomeIn relies on.
        /// </summary>
        private static SoldierBullet Shoot(int type, Vector3 from, Vector3 to)
        {
            GameObject bullet = BattlePool.Spawn(PursuitZombieList.Inst.Bullet(type));
            bullet.transform.position = from;
            bullet.GetComponent<SoldierBullet>().Fire(to);
            return bullet.GetComponent<SoldierBullet>();
        }

        [Fact]
        public void TheRoadKeepsComingAndTheCameraFollows()
        {
            StartRun();
            Host.Frame(500);
            // After 500 frames the player is expected at z 10, checked to one decimal place.
            Assert.Equal(10, Player.position.z, 1);
            List<Transform> roads = Children("Roads").ToList();
            // The road set stays at eight pieces. The next two checks show pieces are recycled
            // from behind, none more than 10 behind the player, to more than 100 ahead.
            Assert.Equal(8, roads.Count);
            Assert.All(roads, road => Assert.True(road.position.z + 10 >= Player.position.z));
            Assert.True(roads.Max(road => road.position.z) > Player.position.z + 100);
            // SmoothDamp eases the camera after the player, so it trails a little behind.
            Assert.InRange(Player.position.z - 8 - Camera.main.transform.position.z, 0, 3);
        }

        [Fact]
        public void OneSoldierStartsPerUnlockedType()
        {
            // 500 kills is past the 480 that MainMenuTests shows unlocks soldier1 and soldier2, so
            // types 0, 1 and 2 are open.
            PursuitZombieMainUI.AddKill(500);
            StartRun();
            int[] types = Children("Player/Soldiers").Select(s => s.GetComponent<SoldierAI>().RoleType).ToArray();
            Assert.Equal(new[] { 0, 1, 2 }, types);
            // A soldier gained later may be any unlocked type, the highest too.
            for (int i = 0; i < 20; i++) PursuitZombiePlayer.Inst.CreateSoldier();
            // Skip(3) drops the starting squad so only the 20 created soldiers are checked.
            int[] gained = Children("Player/Soldiers").Skip(3).Select(s => s.GetComponent<SoldierAI>().RoleType).ToArray();
            Assert.Equal(new[] { 0, 1, 2 }, gained.Distinct().OrderBy(t => t));
        }

        [Fact]
        public void PressingFiresAtThePointAndSpendsTheClipWhichRefills()
        {
            StartRun();
            PressOn(Ahead(1, 6));
            Host.Frame(2);
            // Two frames after the press, the shooting point has moved sideways to the pressed x.
            Assert.Equal(Ahead(1, 6).x, Host.Find("Player/Shoot").transform.position.x, 1);
            // Holding the press spends the clip; the warning is expected once fewer than 4 bullets
            // remain.
            RunUntil(() => FireProgress.Inst.BulletCount < 4, 400);
            Host.Frame();
            Assert.True(Active("GameCanvas/Main/Warning"));
            Assert.Contains(Children("SoldierBullets"), b => b.gameObject.activeSelf);
            Host.Release();
            Host.Frame(80);
            // After release the clip refills to the size set by the bullet upgrade within 80
            // frames.
            Assert.Equal(BulletUpgradeUI.GetCount(), FireProgress.Inst.BulletCount);
            Assert.False(Active("GameCanvas/Main/Warning"));
        }

        [Fact]
        public void BulletsHitZombiesAndAKillPaysACoin()
        {
            StartRun();
            Transform zombie = PlaceZombie(Ahead(0, 6));
            PressOn(zombie.position);
            RunUntil(() => Hit(zombie), 100);
            // The hp bar is expected to show once the zombie takes damage.
            Assert.True(zombie.Find("HpBar").gameObject.activeSelf);
            // Attack 5 against 6 or 8 hit points left: the kill takes two more hits.
            UpgradeSoldier.SetSoldier(0, 4);
            RunUntil(() => zombie == null, 100);
            // Stores start empty in each test, so one coin and one kill mean this single kill paid
            // exactly that.
            Assert.Equal(1, PursuitZombieMainUI.GetCoin());
            Assert.Equal(1, PursuitZombieMainUI.GetKill());
            // The dead effect is pooled, so the check looks for any active child rather than a new
            // object.
            Assert.Contains(Children("ZombieCreate/DeadFxs"), fx => fx.gameObject.activeSelf);
        }

        [Fact]
        public void LightningBulletsJumpOnToTheNextZombie()
        {
            StartRun();
            Transform first = PlaceZombie(Ahead(0, 6));
            Transform next = PlaceZombie(Ahead(2.5f, 7));
            // The shot aims only at the first zombie, 0.5 up so it travels at body height; the
            // second zombie sits 2.5 to the side.
            Shoot(1, Ahead(0, 2) + new Vector3(0, 0.5f, 0), first.position + new Vector3(0, 0.5f, 0));
            RunUntil(() => Hit(first), 60);
            // The second zombie must be hit within 60 more frames although nothing was aimed at
            // it.
            RunUntil(() => Hit(next), 60);
        }

        [Fact]
        public void CommanderBulletsHomeIn()
        {
            StartRun();
            Transform zombie = PlaceZombie(Ahead(3, 8));
            // Both bullets fly straight ahead at x 0, while the zombie stands 3 to the right.
            SoldierBullet plain = Shoot(0, Ahead(0, 1) + new Vector3(0, 0.5f, 0), Ahead(0, 30));
            SoldierBullet homing = Shoot(4, Ahead(0, 1) + new Vector3(0, 0.5f, 0), Ahead(0, 30));
            RunUntil(() => Hit(zombie), 60);
            // By the hit, the type 4 bullet has turned past x 1 while the type 0 bullet has kept x
            // 0 to two places.
            Assert.True(homing.transform.position.x > 1);
            Assert.Equal(0, plain.transform.position.x, 2);

            // Reused from the pool, a homing bullet looks for the nearest zombie ahead again.
            Transform old = PlaceZombie(Ahead(-3, 6));
            // The reused bullet starts at z 10, so the zombie at z 6 is behind it and the one at z
            // 14 is ahead.
            Transform ahead = PlaceZombie(Ahead(3, 14));
            homing = Shoot(4, Ahead(0, 1) + new Vector3(0, 0.5f, 0), Ahead(0, 30));
            Host.Frame(4);
            homing.Dispose();
            // Dispose returns the bullet to the pool, and the next type 4 spawn must be the same
            // instance, so any target it kept would carry over.
            Assert.Same(homing, Shoot(4, Ahead(0, 10) + new Vector3(0, 0.5f, 0), Ahead(0, 30)));
            RunUntil(() => Hit(ahead), 60);
            // The zombie behind the start must stay untouched.
            Assert.False(Hit(old));
        }

        [Fact]
        public void ZombieWavesTurnIntoBossesInLaterRounds()
        {
            StartRun();
            var names = new List<string>();
            RunUntil(() =>
            {
                foreach (Transform zombie in Children("ZombieCreate/Zombies"))
                {
                    names.Add(zombie.name);
                    // Removing each spawned zombie right away keeps the squad alive, so spawning
                    // goes on until the first boss appears.
                    Object.Destroy(zombie.gameObject);
                }
                return names.Contains("zombieBoss1(Clone)");
            }, 1500);
            // Exactly 21 plain zombies are expected before the first boss of the later rounds.
            Assert.Equal(21, names.Count(n => n == "zombie(Clone)"));
        }

        [Fact]
        public void ObstaclesShakeBlowUpAndFreePeople()
        {
            StartRun();
            // A fresh run holds exactly one obstacle; Single fails if there are none or several.
            Transform obstacle = Children("CreateObstacles/Obstacles").Single();
            float x = obstacle.position.x;
            bool shook = false;
            // Soldier 0 at level 5 hits hard enough to destroy the obstacle within the 200-frame
            // budget.
            UpgradeSoldier.SetSoldier(0, 5);
            PressOn(obstacle.position);
            RunUntil(() =>
            {
                // The x is sampled every frame while the obstacle exists, since the shake ends
                // once it is gone.
                shook |= obstacle != null && obstacle.position.x != x;
                return obstacle == null;
            }, 200);
            Assert.True(shook);
            Assert.Contains(Children("CreateObstacles/DeadFxs"), fx => fx.gameObject.activeSelf);
            // Blowing up the obstacle frees exactly one person, who must carry the PeopleAI
            // behaviour.
            Assert.NotNull(Children("CreatePeoples/Born").Single().GetComponent<PeopleAI>());
        }

        [Fact]
        public void ASoldierThatReachesPeopleGainsASoldier()
        {
            StartRun();
            CreatePeoples.Inst.CreatePeople(Ahead(0, 4));
            // A single starting soldier runs into the person 4 ahead, and the squad grows to two.
            RunUntil(() => PursuitZombiePlayer.Inst.GetSoldierCount == 2, 200);
            Host.Frame();
            // One frame later the reached person has left the Born list.
            Assert.Empty(Children("CreatePeoples/Born"));
        }

        [Fact]
        public void AZombieThatReachesPeopleTurnsThemIntoAZombie()
        {
            StartRun();
            CreatePeoples.Inst.CreatePeople(Ahead(0, 8));
            // The zombie stands between the squad and the person, 8 ahead, so it reaches the
            // person first.
            PlaceZombie(Ahead(0, 6));
            RunUntil(() => !Children("CreatePeoples/Born").Any(), 100);
            // The placed zombie plus the turned person make two zombies.
            Assert.Equal(2, Children("ZombieCreate/Zombies").Count());
            Assert.Contains(Children("CreatePeoples/DeadFxs"), fx => fx.gameObject.activeSelf);
        }

        [Fact]
        public void AZombieTurnsASoldierAndTheLastSoldierLostEndsTheRun()
        {
            // With 300 kills the squad starts with more than one soldier, so losing one does not
            // end the run.
            PursuitZombieMainUI.AddKill(300);
            StartRun();
            PlaceZombie(Ahead(0, 3));
            RunUntil(() => PursuitZombiePlayer.Inst.GetSoldierCount == 1, 200);
            // Losing a soldier makes the squad invincible, and the lost soldier becomes the second
            // zombie.
            Assert.True(PursuitZombiePlayer.Inst.Invincible);
            Assert.Equal(2, Children("ZombieCreate/Zombies").Count());
            Host.Frame(60);
            Assert.False(Active("GameCanvas/Gameover"));

            // While the squad is invincible, a zombie takes no soldier and the run goes on.
            PursuitZombiePlayer.Inst.SetInvincible(3);
            PlaceZombie(Children("Player/Soldiers").Single().position + new Vector3(0, 0, 1));
            Host.Frame(60);
            Assert.Equal(1, PursuitZombiePlayer.Inst.GetSoldierCount);
            Assert.False(Active("GameCanvas/Gameover"));
            // These extra frames come before the last zombie is placed, and that placement is
            // expected to end the run.
            Host.Frame(100);

            PlaceZombie(Children("Player/Soldiers").Single().position + new Vector3(0, 0, 1));
            RunUntil(() => Active("GameCanvas/Gameover"), 100);
            // Game over freezes time by setting the scale to 0.
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void GameOverShowsTheScoreAndAgainAddsItToTheCoins()
        {
            StartRun();
            Host.Frame(100);
            LoseTheLastSoldier();
            int score = PursuitZombieScores.Inst.GetScore();
            // The game over panel's coin label shows the run's score as plain digits.
            Assert.Equal(score.ToString(), Text("GameCanvas/Gameover/Coin"));
            Click("GameCanvas/Gameover/btnAgain");
            // Every third game over an ad comes first (AdsTests).
            if (Scene != "Main") Click("GameCanvas/Gameover/btnAgain");
            Assert.Equal("Main", Scene);
            // Coins start at 0, so after Again they equal the score exactly.
            Assert.Equal(score, PursuitZombieMainUI.GetCoin());
            // Going back to the menu restores the time scale stopped at game over.
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ScoreStartsAtHalfTheBestAndABetterScoreBecomesTheBest()
        {
            PursuitZombieScores.SetBestScore(10);
            StartRun();
            // With a best of 10 the score starts at 5 plus the whole units the player has run.
            Assert.Equal((int)Player.position.z + 5, int.Parse(Text("GameCanvas/Main/score")));
            Assert.Equal("10", Text("GameCanvas/Main/bestScore"));
            // Scoring above 11 beats the stored best of 10 with room to spare. After a frame both
            // labels show the same value, and the stored best equals the current score.
            RunUntil(() => PursuitZombieScores.Inst.GetScore() > 11, 400);
            Host.Frame();
            Assert.Equal(Text("GameCanvas/Main/score"), Text("GameCanvas/Main/bestScore"));
            Assert.Equal(PursuitZombieScores.GetBestScore(), PursuitZombieScores.Inst.GetScore());
        }

        [Fact]
        public void Item0GivesInfiniteBulletsFor3SecondsThenCoolsDown()
        {
            StartRun();
            Click("GameCanvas/Main/Item/item0");
            // Using item0 turns on infinite bullets and shows the Infinite marker.
            Assert.True(FireProgress.Inst.Infinite);
            Assert.True(Active("GameCanvas/Main/Infinite"));
            // The default stock of three drops to two.
            Assert.Equal("Count：2", Text("GameCanvas/Main/Item/item0/Text"));
            PressOn(Ahead(0, 6));
            Host.Frame(100);
            // While infinite, 100 frames of holding leave the clip full.
            Assert.Equal(BulletUpgradeUI.GetCount(), FireProgress.Inst.BulletCount);
            Click("GameCanvas/Main/Item/item0");
            // A second click while the item is active uses no more stock.
            Assert.Equal(2, Assets.Scripts.PursuitZombieMain.PursuitZombieItemUI.GetCount("Item0"));
            // The click selected item0, so presses are ignored until a new press clears it.
            PressOn(Ahead(0, 6));
            Host.Frame(90);
            Assert.False(FireProgress.Inst.Infinite);
            Assert.False(Active("GameCanvas/Main/Infinite"));
            // After the effect ends, holding the press spends the clip again.
            Assert.True(FireProgress.Inst.BulletCount < BulletUpgradeUI.GetCount());
        }

        [Fact]
        public void Item1AddsASoldier()
        {
            StartRun();
            Click("GameCanvas/Main/Item/item1");
            // One starting soldier plus the item's soldier makes two; the stock drops from three
            // to two.
            Assert.Equal(2, PursuitZombiePlayer.Inst.GetSoldierCount);
            Assert.Equal("Count：2", Text("GameCanvas/Main/Item/item1/Text"));
        }

        [Fact]
        public void PauseHoldsTheRunUntilContinueRestartOrMainMenu()
        {
            StartRun();
            Host.Frame(50);
            Click("GameCanvas/Main/btnPause");
            float z = Player.position.z;
            Host.Frame(50);
            // While paused the player does not move at all.
            Assert.Equal(z, Player.position.z);
            Click("GameCanvas/Pause/btnContinue");
            Assert.False(Active("GameCanvas/Pause"));
            Host.Frame(10);
            // After Continue, ten frames are enough for the player to move on.
            Assert.True(Player.position.z > z);

            Click("GameCanvas/Main/btnPause");
            Click("GameCanvas/Pause/btnRestart");
            Assert.Equal("game_0", Scene);
            Host.Frame();
            // Restart reloads game_0, and one frame later the player is back near z 0.
            Assert.True(Player.position.z < 0.1f);

            Click("GameCanvas/Main/btnPause");
            Click("GameCanvas/Pause/btnMain");
            Assert.Equal("Main", Scene);
            // Leaving for the menu from pause restores normal time.
            Assert.Equal(1, Time.timeScale);
        }
    }
}
