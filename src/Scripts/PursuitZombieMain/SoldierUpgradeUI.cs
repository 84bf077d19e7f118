using UnityEngine;

namespace Assets.Scripts.PursuitZombieMain
{
  public class SoldierUpgradeUI
  {
    private readonly Transform _canvas;
    private readonly Transform _txtNoMoney;

    public SoldierUpgradeUI(Transform t, Transform txtNoMoney)
    {
      this._canvas = t;
      this._txtNoMoney = txtNoMoney;
      this.UpdateUpgrade();
    }

    private void UpdateUpgrade()
    {
      for (int index = 0; index < 5; ++index)
      {
        Transform t = this._canvas.Find("soldier" + (object) index);
        new UpgradeSoldier(t, index, this._txtNoMoney);
      }
    }
  }
}
