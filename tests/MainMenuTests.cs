/*
 * Checks the main menu: coin label, help and language switching, soldier, item and bullet
 * upgrades, and kill-based unlocks. Coins, kills and levels are seeded through the menu's static
 * stores, then clicks go through the host. Some tests reload Main so the panels read the seeded
 * values again.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// Path prefixes for the upgrade and item panels.
        /// </summary>
        private const string Upgrade = "MainCanvas/Upgrade/";
        private const string Item = "MainCanvas/Item/";

        [Fact]
        public void CoinLabelShowsTheStoredCoins()
        {
            // Empty preferences show zero coins.
            Assert.Equal("0", Text("MainCanvas/Main/Coin/Text"));
            PursuitZombieMainUI.AddCoin(120);
            // One frame is enough for the label to show the added coins.
            Host.Frame();
            Assert.Equal("120", Text("MainCanvas/Main/Coin/Text"));
        }

        [Fact]
        public void AboutOpensTheHelpInTheLabelsLanguage()
        {
            // With no choice stored, the help follows the device's language, English here, as the labels do.
            Click("MainCanvas/Main/btnExplain");
            Assert.StartsWith("How to play", Text("MainCanvas/Explain/Text"));
            // The Start label is in English too, matching the help.
            Assert.Equal("Start", Text("MainCanvas/Main/btnStart/Text"));
            Click("MainCanvas/Explain/btnClose");
            Assert.False(Active("MainCanvas/Explain"));
            Click("MainCanvas/Main/btnChinese");
            Click("MainCanvas/Main/btnExplain");
            // Choosing Chinese switches the help text as well.
            Assert.StartsWith("游戏怎么玩", Text("MainCanvas/Explain/Text"));
        }

        [Fact]
        public void SoldierUpgradeBuysALevelOrShowsNoMoneyForASecond()
        {
            Click("MainCanvas/Main/btnUpgrade");
            Assert.Equal("LV 1", Text(Upgrade + "soldier0/btnUp/gradetxt"));
            // Level 1 costs 100 to raise.
            Assert.Equal("100", Text(Upgrade + "soldier0/btnUp/Text"));
            Click(Upgrade + "soldier0/btnUp");
            // With no coins the purchase fails, the level stays, and the no-money notice shows for
            // under 60 frames.
            Assert.True(Active("MainCanvas/txtNoMoney"));
            Assert.Equal("LV 1", Text(Upgrade + "soldier0/btnUp/gradetxt"));
            Host.Frame(60);
            Assert.False(Active("MainCanvas/txtNoMoney"));

            PursuitZombieMainUI.AddCoin(150);
            Click(Upgrade + "soldier0/btnUp");
            Assert.Equal("LV 2", Text(Upgrade + "soldier0/btnUp/gradetxt"));
            Assert.Equal("200", Text(Upgrade + "soldier0/btnUp/Text"));
            // 150 coins minus the 100 price leaves 50; level 2 now costs 200.
            Assert.Equal(50, PursuitZombieMainUI.GetCoin());
            Assert.False(Active("MainCanvas/txtNoMoney"));
        }

        [Fact]
        public void SoldiersUnlockByKillCount()
        {
            PursuitZombieMainUI.AddKill(480);
            // Reloading Main makes the panel read the seeded kill count.
            Host.Load("Main");
            Click("MainCanvas/Main/btnUpgrade");
            // The 480 kills show on soldier1's lock label even though the lock is hidden.
            Assert.Equal("480", Text(Upgrade + "soldier1/lock/Numtxt"));
            Assert.False(Active(Upgrade + "soldier1/lock"));
            Assert.False(Active(Upgrade + "soldier2/lock"));
            // 480 kills unlock soldier1 and soldier2 but not soldier3.
            Assert.True(Active(Upgrade + "soldier3/lock"));
        }

        [Fact]
        public void ItemShopSellsItemsFor250Coins()
        {
            Click("MainCanvas/Main/btnItem");
            // Each item starts with a stock of three.
            Assert.Equal("Count：3", Text(Item + "Item0/txtCount"));
            PursuitZombieMainUI.AddCoin(300);
            Click(Item + "Item0/btnUpgrade");
            Assert.Equal("Count：4", Text(Item + "Item0/txtCount"));
            // One item costs 250, so 300 coins leave 50.
            Assert.Equal(50, PursuitZombieMainUI.GetCoin());
            Click(Item + "Item1/btnUpgrade");
            Assert.Equal("Count：3", Text(Item + "Item1/txtCount"));
            // 50 coins cannot buy item1; its stock stays at three and the no-money notice shows.
            Assert.True(Active("MainCanvas/txtNoMoney"));
        }

        [Fact]
        public void BulletUpgradeRaisesTheClipUntilLevel30()
        {
            const string button = "MainCanvas/Main/bullet/btnUpgradeLife";
            // Level 0 costs 100 to raise.
            Assert.Equal("100", Text(button + "/coinText"));
            PursuitZombieMainUI.AddCoin(100);
            Click(button);
            Assert.Equal(1, BulletUpgradeUI.GetLevel());
            Assert.Equal("200", Text(button + "/coinText"));
            // The slider shows the level out of 30, so level 1 is 1/30.
            Assert.Equal(1 / 30f, Find<UnityEngine.UI.Slider>("MainCanvas/Main/bullet/lifeSlider").value, 4);
            Click(button);
            // The next level costs 200 and no coins remain, so it fails and the level stays 1.
            Assert.True(Active("MainCanvas/txtNoMoney"));
            Assert.Equal(1, BulletUpgradeUI.GetLevel());

            BulletUpgradeUI.SetLevel(29);
            PursuitZombieMainUI.AddCoin(3000);
            // The level is set straight to 29, so Main is reloaded for the button to read it.
            Host.Load("Main");
            Click(button);
            Assert.Equal(30, BulletUpgradeUI.GetLevel());
            Assert.False(Active(button));
            // At level 30 the button is hidden and the clip holds 170 bullets.
            Assert.Equal(170, BulletUpgradeUI.GetCount());
        }

        [Fact]
        public void LanguageButtonsSwitchEveryLabelBothWays()
        {
            Click("MainCanvas/Main/btnUpgrade");
            // The upgrade panel is already open, so its labels must change as well as the main
            // ones.
            Click("MainCanvas/Main/btnChinese");
            Assert.Equal("开始游戏", Text("MainCanvas/Main/btnStart/Text"));
            Assert.Equal("闪电兵", Text(Upgrade + "soldier1/name"));
            Assert.Equal("散弹射击", Text(Upgrade + "soldier2/skill"));
            Assert.Equal("导弹跟踪", Text(Upgrade + "soldier4/skill"));
            Click("MainCanvas/Main/btnEnglish");
            Assert.Equal("Start", Text("MainCanvas/Main/btnStart/Text"));
            Assert.Equal("Lightning", Text(Upgrade + "soldier1/name"));
            Assert.Equal("Shotgun shot", Text(Upgrade + "soldier2/skill"));
            Assert.Equal("Missile tracking", Text(Upgrade + "soldier4/skill"));
        }

        [Fact]
        public void GetStrReplacesWholeTextsAndMatchedSpansBothWays()
        {
            // Under the default English, English text comes back unchanged.
            Assert.Equal("Distance: 120", Language.GetStr("Distance: 120"));
            PlayerPrefs.SetInt("language", (int)SystemLanguage.Chinese);
            // Storing Chinese under the language key switches the whole-text lookup.
            Assert.Equal("当前距离: 120", Language.GetStr("Distance: 120"));
            // With the second argument true, a span matches even when its case differs.
            Assert.Equal("弹夹数量", Language.GetStr("number of SHOTS", true));
            // With true, text that differs past a known phrase comes back unchanged.
            Assert.Equal("Distance: 120x", Language.GetStr("Distance: 120x", true));
            // Unknown text is returned as given.
            Assert.Equal("unknown", Language.GetStr("unknown"));
            PlayerPrefs.SetInt("language", (int)SystemLanguage.English);
            // Switching back to English turns Chinese text into English too.
            Assert.Equal("Distance: 120", Language.GetStr("当前距离: 120"));
            Assert.Equal("Number of shots", Language.GetStr("number of shots", true));
        }
    }
}
