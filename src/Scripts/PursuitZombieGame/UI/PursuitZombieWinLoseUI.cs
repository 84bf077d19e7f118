/*
 * Runs the game-over panel. GameOver shows the run score as the coin reward, and the again button
 * may show an ad first. It then unfreezes time, clears the battle pool, loads the main scene and
 * adds the score as coins.
 */
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieGame.UI
{
	public class PursuitZombieWinLoseUI
	{
		public static bool IsDebug = false;

		public bool ShowAd { get; set; } = true;

		readonly Transform _canvas;
		Text _txtCoint;

		public PursuitZombieWinLoseUI(Transform t)
		{
			_canvas = t;
			_canvas.Find("btnAgain").GetComponent<Button>().onClick.AddListener(OnClickAgain);
			_txtCoint = _canvas.Find("Coin").GetComponent<Text>();
		}

		void OnClickAgain()
		{
			if (ShowAd)
			{
				if (PursuitZombieGameUI.Inst)
				{
					// Setting AdsCount to int.MaxValue keeps the game UI's frame counter from
					// showing its own ad on top of this one.
					PursuitZombieGameUI.Inst.AdsCount = int.MaxValue;
				}

				if (SampleScene.Ads.Inst.ShowAd(false))
				{
					ShowAd = false;
					// When an ad is shown, ShowAd is cleared, so the next click skips the ad and
					// leaves.
					return;
				}
			}
			ShowAd = true;

			_canvas.gameObject.SetActive(false);
			Time.timeScale = 1;
			Debug.Log("Time.timeScale = 1");
			BattlePool.Clear();
			SceneManager.LoadScene("Main");
			PursuitZombieMainUI.AddCoin(PursuitZombieScores.Inst.GetScore());
		}

		void OnClickUpgrade()
		{
			// Time.timeScale is global and survives scene loads, so it is set back to 1 before
			// leaving the frozen game-over state.
			Time.timeScale = 1;
			if (IsDebug)
			{
				Debug.Log("Time.timeScale = 1");
			}

			SceneManager.LoadScene("Players");
			_canvas.gameObject.SetActive(false);
		}

		void OnClickMain()
		{
			Time.timeScale = 1;
			if (IsDebug)
			{
				Debug.Log("Time.timeScale = 1");
			}

			SceneManager.LoadScene("Main");
			_canvas.gameObject.SetActive(false);
		}

		public void GameOver(bool lose)
		{
			_txtCoint.text = PursuitZombieScores.Inst.GetScore().ToString();
		}
	}
}
