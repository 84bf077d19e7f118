/*
 * Manages two item stocks and their buy buttons, stored in PlayerPrefs under the keys Item0 and
 * Item1. The constructor sets each missing key to 3 and then shows both counts. Each purchase
 * costs a flat 250 coins and adds one item. If coins are short, the shared no-money label is shown
 * for one second. The static count methods are public so the stock can be read and spent from
 * other code.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieMain
{
  public class PursuitZombieItemUI
  {
    public const string Item0 = "Item0";
    public const string Item1 = "Item1";
    private readonly Transform _canvas;
    private readonly Transform _txtNoMoney;

    public PursuitZombieItemUI(Transform t, Transform txtNoMoney)
    {
      this._canvas = t;
      this._txtNoMoney = txtNoMoney;
      this._canvas.Find("Item0/btnUpgrade").GetComponent<Button>().onClick.AddListener(this.OnAddItem0);
      this._canvas.Find("Item1/btnUpgrade").GetComponent<Button>().onClick.AddListener(this.OnAddItem1);
      // HasKey decides the starting grant, not a zero count, so a stock spent down to 0 is not
      // refilled.
      if (!PlayerPrefs.HasKey(PursuitZombieItemUI.Item0))
        PursuitZombieItemUI.AddCount(PursuitZombieItemUI.Item0, 3);
      if (!PlayerPrefs.HasKey(PursuitZombieItemUI.Item1))
        PursuitZombieItemUI.AddCount(PursuitZombieItemUI.Item1, 3);
      this.UpdateItem(PursuitZombieItemUI.Item0);
      this.UpdateItem(PursuitZombieItemUI.Item1);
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

    private void OnAddItem0()
    {
      this.AddItem(PursuitZombieItemUI.Item0);
    }

    private void OnAddItem1()
    {
      this.AddItem(PursuitZombieItemUI.Item1);
    }

    private void AddItem(string key)
    {
      // Balance must be at least 250; exactly 250 is enough and leaves 0.
      if (PursuitZombieMainUI.GetCoin() < 250)
      {
        this.ShowNoMoney();
      }
      else
      {
        // AddCoin with a negative amount subtracts the price, the same way DecCoin would when the
        // coin key exists.
        PursuitZombieMainUI.AddCoin(-250);
        PursuitZombieItemUI.AddCount(key);
        this.UpdateItem(key);
      }
    }

    private void UpdateItem(string key)
    {
      // Text is the localized label, a full-width colon, and the stored count.
      this._canvas.Find(key + "/txtCount").GetComponent<Text>().text = Language.GetStr("数量", false) + "：" + PursuitZombieItemUI.GetCount(key);
    }

    public static int GetCount(string key)
    {
      return PlayerPrefs.GetInt(key, 0);
    }

    public static void AddCount(string key, int count = 1)
    {
      PlayerPrefs.SetInt(key, PursuitZombieItemUI.GetCount(key) + count);
    }

    public static void DecItemCount(string key)
    {
      // Subtracts one without checking the current stock, so callers decide whether an item is
      // available.
      PlayerPrefs.SetInt(key, PursuitZombieItemUI.GetCount(key) - 1);
    }
  }
}
