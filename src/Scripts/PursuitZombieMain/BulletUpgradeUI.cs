/*
 * Drives the bullet upgrade button and progress slider on the main menu, and stores the upgrade
 * level in PlayerPrefs. Each purchase costs (level + 1) × 100 coins and raises the level by one
 * until BulletLevel is reached, then refreshes the price and the slider. If coins are short, the
 * shared no-money label is shown and later hidden by a one-second timer.
 */
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieMain
{
  public class BulletUpgradeUI
  {
    private readonly Text _bulletCount;
    private readonly Slider _bulletProgress;
    private readonly Transform _txtNoMoney;
    /// <summary>
    /// Maximum level, and also the slider's divisor: level 15 of 30 shows half full.
    /// </summary>
    public float BulletLevel = 30f;
    private readonly Transform _btnBullet;

    public BulletUpgradeUI(Transform main, Transform txtNoMoney)
    {
      this._txtNoMoney = txtNoMoney;
      this._btnBullet = main.Find("bullet/btnUpgradeLife");
      this._btnBullet.GetComponent<Button>().onClick.AddListener(this.OnUpgradeBullet);
      this._bulletCount = main.Find("bullet/btnUpgradeLife/coinText").GetComponent<Text>();
      this._bulletProgress = main.Find("bullet/lifeSlider").GetComponent<Slider>();
      this.Update();
    }

    private void OnUpgradeBullet()
    {
      if (BulletUpgradeUI.GetLevel() >= this.BulletLevel)
        return;
      if (PursuitZombieMainUI.GetCoin() < BulletUpgradeUI.GetCoin())
      {
        this.ShowNoMoney();
      }
      else
      {
        PursuitZombieMainUI.DecCoin(BulletUpgradeUI.GetCoin());
        BulletUpgradeUI.SetLevel(BulletUpgradeUI.GetLevel() + 1);
      }
      this.Update();
    }

    private void ShowNoMoney()
    {
      this._txtNoMoney.gameObject.SetActive(true);
      // A click while a hide timer is pending adds no second timer, so the label still hides one
      // second after the first click.
      if (PursuitZombieTimers.Inst.Exists(this.ShowNoMoneyHandler))
        return;
      PursuitZombieTimers.Inst.Add(1f, 1, this.ShowNoMoneyHandler);
    }

    private void ShowNoMoneyHandler(object param)
    {
      if (this._txtNoMoney == null || this._txtNoMoney.gameObject == null)
        return;
      this._txtNoMoney.gameObject.SetActive(false);
    }

    private void Update()
    {
      // At the maximum level the button is hidden instead of showing a price.
      if (BulletUpgradeUI.GetLevel() < this.BulletLevel)
        this._bulletCount.text = BulletUpgradeUI.GetCoin().ToString();
      else
        this._btnBullet.gameObject.SetActive(false);
      this._bulletProgress.value = BulletUpgradeUI.GetLevel() / this.BulletLevel;
    }

    public static void SetLevel(int level)
    {
      PlayerPrefs.SetInt("BulletLevel", level);
    }

    public static int GetLevel()
    {
      return PlayerPrefs.GetInt("BulletLevel", 0);
    }

    /// <summary>
    /// Count grows by 5 per level from 20, so level 3 gives 35.
    /// </summary>
    public static int GetCount()
    {
      return 20 + BulletUpgradeUI.GetLevel() * 5;
    }

    public static int GetCoin()
    {
      // Price of the next level: level 0 costs 100 and level 4 costs 500.
      return (BulletUpgradeUI.GetLevel() + 1) * 100;
    }
  }
}
