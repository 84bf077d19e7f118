/*
 * Controls one soldier slot: its lock overlay, level text and upgrade button. The level is stored
 * in PlayerPrefs under soldier plus the index and defaults to 1. The lock shows while total kills
 * are below the slot's UnlockKills threshold. An upgrade costs level × 100 coins, raises the level
 * by one and refreshes the texts. If coins are short, the shared no-money label is shown for one
 * second, with at most one pending hide timer.
 */
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieMain
{
  public class UpgradeSoldier
  {
    private readonly int _index;
    private readonly Transform _canvas;
    private readonly Text _txtLevel;
    private readonly Text _txtCoin;
    private readonly Transform _txtNoMoney;
    /// <summary>
    /// Kill thresholds indexed by slot, so the index must be 0 to 4. Slot 0 needs 0 kills and
    /// starts unlocked.
    /// </summary>
    public static int[] UnlockKills = new int[]
    {
      0,
      240,
      480,
      800,
      1600
    };

    public UpgradeSoldier(Transform canvas, int i, Transform txtNoMoney)
    {
      this._canvas = canvas;
      this._txtNoMoney = txtNoMoney;
      this._index = i;
      Transform t = canvas.Find("lock");
      // With 500 kills, slots 0 to 2 are unlocked (480 ≤ 500) and slots 3 and 4 stay locked.
      t.gameObject.SetActive(UpgradeSoldier.UnlockKills[i] > PursuitZombieMainUI.GetKill());
      // The lock overlay shows the player's current kill total, not the slot's threshold.
      t.Find("Numtxt").GetComponent<Text>().text = PursuitZombieMainUI.GetKill().ToString();
      // The button is wired even when the slot is locked; the lock overlay is the only thing that
      // gates it.
      canvas.Find("btnUp").GetComponent<Button>().onClick.AddListener(this.OnClickUp);
      this._txtLevel = canvas.Find("btnUp/gradetxt").GetComponent<Text>();
      this._txtCoin = canvas.Find("btnUp/Text").GetComponent<Text>();
      this.UpdateLevel();
    }

    private void UpdateLevel()
    {
      this._txtLevel.text = "LV " + UpgradeSoldier.GetSoldier(this._index);
      this._txtCoin.text = this.GetCoin().ToString();
    }

    /// <summary>
    /// Price scales with the current level: level 1 costs 100 and level 3 costs 300.
    /// </summary>
    private int GetCoin()
    {
      return UpgradeSoldier.GetSoldier(this._index) * 100;
    }

    private void OnClickUp()
    {
      if (PursuitZombieMainUI.GetCoin() < this.GetCoin())
      {
        this.ShowNoMoney();
      }
      else
      {
        PursuitZombieMainUI.DecCoin(this.GetCoin());
        UpgradeSoldier.SetSoldier(this._index, UpgradeSoldier.GetSoldier(this._index) + 1);
        this.UpdateLevel();
      }
    }

    public static void SetSoldier(int index, int level)
    {
      PlayerPrefs.SetInt("soldier" + index, level);
    }

    public static int GetSoldier(int index)
    {
      // Default 1 makes a never-upgraded soldier show LV 1 and cost 100.
      return PlayerPrefs.GetInt("soldier" + index, 1);
    }

    private void ShowNoMoney()
    {
      this._txtNoMoney.gameObject.SetActive(true);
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
  }
}
