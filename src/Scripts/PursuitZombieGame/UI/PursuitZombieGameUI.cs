/*
 * Runs the in-run HUD: Awake finds the pause button, coin label, item buttons and game-over panel
 * by name under GameCanvas, and Update refreshes the coin label every frame. Pausing and game over
 * both freeze play with Time.timeScale 0 and reset AdsCount. Update counts that value to show an
 * ad 200 frames into either frozen state. It shares the counter and the ShowAd flag with the
 * game-over panel, so the panel skips its own ad after one is shown here.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieGame.UI
{
	public class PursuitZombieGameUI : MonoBehaviour
	{
		public static PursuitZombieGameUI Inst;
		public static bool IsDebug = true;

		public int SoliderIndex;
		public int AdsCount { get; set; }

		GameObject _canvas;
		Transform _gameover;
		Transform _main;
		PursuitZombieWinLoseUI _winLoseUI;
		Text _txtCoin;

		void Awake()
		{
			Inst = this;
			_canvas = GameObject.Find("GameCanvas");

			_main = _canvas.transform.Find("Main");
			_gameover = _canvas.transform.Find("Gameover");

			_main.Find("btnPause").GetComponent<Button>().onClick.AddListener(OnClickPause);
			_txtCoin = _main.Find("money/Text").GetComponent<Text>();
			// The item UI is not stored; its button listeners keep it reachable.
			new PursuitZombieItemUI(_main);
			_winLoseUI = new PursuitZombieWinLoseUI(_gameover);
		}

		void OnDestroy()
		{

		}

		void ResetTimeScale(Transform pause)
		{
			Time.timeScale = 1;
			Debug.Log("Time.timeScale = 1");
			pause.gameObject.SetActive(false);
		}

		void OnClickPause()
		{
			var pause = _canvas.transform.Find("Pause");
			pause.gameObject.SetActive(true);
			Time.timeScale = 0;
			Debug.Log("Time.timeScale = 0");

			var btnContinue = pause.Find("btnContinue").GetComponent<Button>();
			// The pause buttons are rewired on every pause, so old listeners are removed first;
			// otherwise one click would run once per earlier pause.
			btnContinue.onClick.RemoveAllListeners();
			btnContinue.onClick.AddListener(() =>
			{
				ResetTimeScale(pause);
			});

			var btnRestart = pause.Find("btnRestart").GetComponent<Button>();
			btnRestart.onClick.RemoveAllListeners();
			btnRestart.onClick.AddListener(() =>
			{
				ResetTimeScale(pause);
				Restart();
			});

			var btnMain = pause.Find("btnMain").GetComponent<Button>();
			btnMain.onClick.RemoveAllListeners();
			btnMain.onClick.AddListener(() =>
			{
				ResetTimeScale(pause);
				SceneManager.LoadScene("Main");
			});
			AdsCount = 0;
		}

		public void Restart()
		{
			Time.timeScale = 1;
			Debug.Log("Time.timeScale = 1");
			BattlePool.Clear();
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		void Update()
		{
			AdsCount++;
			// Update keeps running while timeScale is 0, and the test is for exactly 200, so the
			// ad fires once per stop; a count set to int.MaxValue wraps to int.MinValue on the
			// next increment and does not reach 200 again for billions of frames.
			if (Time.timeScale == 0 && AdsCount == 200)
			{
				Ads.Inst.ShowAd(true);
				_winLoseUI.ShowAd = false;
			}

			if (_txtCoin)
			{
				_txtCoin.text = PursuitZombieMainUI.GetCoin().ToString();
			}
		}

		public void GameOver(bool lose)
		{
			Time.timeScale = 0;
			AdsCount = 0;

			if (IsDebug)
			{
				Debug.Log("Time.timeScale = 0");
				Debug.Log("lose " + lose);
			}

			_gameover?.gameObject?.SetActive(true);
			_winLoseUI?.GameOver(lose);
		}
	}
}
