/*
 * Creates one UpgradeSoldier for each child soldier0 to soldier4 of the upgrade panel, all sharing
 * the no-money label; it keeps no per-soldier state itself.
 */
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
        new UpgradeSoldier(this._canvas.Find("soldier" + index), index, this._txtNoMoney);
      }
    }
  }
}
