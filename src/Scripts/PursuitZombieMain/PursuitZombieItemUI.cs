using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.Events;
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
      this._canvas.Find("Item0/btnUpgrade").GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnAddItem0));
      this._canvas.Find("Item1/btnUpgrade").GetComponent<Button>().onClick.AddListener(new UnityAction(this.OnAddItem1));
      if (!PlayerPrefs.HasKey("Item0"))
        PursuitZombieItemUI.AddCount("Item0", 3);
      if (!PlayerPrefs.HasKey("Item1"))
        PursuitZombieItemUI.AddCount("Item1", 3);
      this.UpdateItem("Item0");
      this.UpdateItem("Item1");
    }

    private void ShowNoMoney()
    {
      this._txtNoMoney.gameObject.SetActive(true);
      if (PursuitZombieTimers.Inst.Exists(new TimerCallback(this.ShowNoMoneyHandler)))
        return;
      PursuitZombieTimers.Inst.Add(1f, 1, new TimerCallback(this.ShowNoMoneyHandler));
    }

    private void ShowNoMoneyHandler(object param)
    {
      if (!((Object) this._txtNoMoney != (Object) null) || !((Object) ((Component) this._txtNoMoney).gameObject != (Object) null))
        return;
      ((Component) this._txtNoMoney).gameObject.SetActive(false);
    }

    private void OnAddItem0()
    {
      this.AddItem("Item0");
    }

    private void OnAddItem1()
    {
      this.AddItem("Item1");
    }

    private void AddItem(string key)
    {
      if (PursuitZombieMainUI.GetCoin() < 250)
      {
        this.ShowNoMoney();
      }
      else
      {
        PursuitZombieMainUI.AddCoin(-250);
        PursuitZombieItemUI.AddCount(key);
        this.UpdateItem(key);
      }
    }

    private void UpdateItem(string key)
    {
      Text component = this._canvas.Find(key + "/txtCount").GetComponent<Text>();
      component.text = Language.GetStr("数量", false) + "：" + (object) PursuitZombieItemUI.GetCount(key);
    }

    public static int GetCount(string key)
    {
      return PlayerPrefs.GetInt(key, 0);
    }

    public static void AddCount(string key, int count = 1)
    {
      int count1 = PursuitZombieItemUI.GetCount(key);
      PlayerPrefs.SetInt(key, count1 + count);
    }

    public static void DecItemCount(string key)
    {
      int count = PursuitZombieItemUI.GetCount(key);
      PlayerPrefs.SetInt(key, count - 1);
    }
  }
}
