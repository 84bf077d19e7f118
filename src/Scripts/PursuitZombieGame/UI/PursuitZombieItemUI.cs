/*
 * Manages the two consumable buttons on the in-run HUD. Each click spends one stored item through
 * the main-menu PursuitZombieItemUI; the fully qualified name is needed because that class shares
 * this one's name. UpdateItem then hides any button whose count is zero and relabels both with
 * their counts.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieGame.UI
{
	public class PursuitZombieItemUI
	{
		readonly Button _item0;
		readonly Button _item1;
		readonly Text _item0Text;
		readonly Text _item1Text;

		public PursuitZombieItemUI(Transform main)
		{
			var item = main.transform.Find("Item");
			_item0 = item.Find("item0").GetComponent<Button>();
			_item1 = item.Find("item1").GetComponent<Button>();

			_item0Text = item.Find("item0/Text").GetComponent<Text>();
			_item1Text = item.Find("item1/Text").GetComponent<Text>();

			_item0.onClick.AddListener(OnClickItem0);
			_item1.onClick.AddListener(OnClickItem1);
			UpdateItem();
		}

		void OnClickItem0()
		{
			// Item0 is gated by the cooldown; when Trigger returns false nothing is spent and the
			// count is unchanged.
			if (!PursuitZombieCooling.Trigger())
				return;
			FireProgress.Inst.SetInfinite(3);
			global::Assets.Scripts.PursuitZombieMain.PursuitZombieItemUI.DecItemCount("Item0");
			UpdateItem();
		}

		void OnClickItem1()
		{
			// Item1 has no cooldown gate and spawns the soldier type chosen by SoliderIndex on the
			// game UI.
			PursuitZombiePlayer.Inst.CreateSoldier(PursuitZombieGameUI.Inst.SoliderIndex);
			global::Assets.Scripts.PursuitZombieMain.PursuitZombieItemUI.DecItemCount("Item1");
			UpdateItem();
		}

		void UpdateItem()
		{
			var item0 = global::Assets.Scripts.PursuitZombieMain.PursuitZombieItemUI.GetCount("Item0");
			var item1 = global::Assets.Scripts.PursuitZombieMain.PursuitZombieItemUI.GetCount("Item1");
			_item0.gameObject.SetActive(item0 > 0);
			_item1.gameObject.SetActive(item1 > 0);
			_item0Text.text = Language.GetStr("数量", false) + "：" + item0;
			_item1Text.text = Language.GetStr("数量", false) + "：" + item1;
		}
	}
}
