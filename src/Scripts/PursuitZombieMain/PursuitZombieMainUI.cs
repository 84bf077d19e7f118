/*
 * Main-menu controller. It wires the start, explain, upgrade and item buttons, builds the item,
 * soldier and bullet upgrade panels, and redraws the coin total every frame. It also holds static
 * PlayerPrefs accessors for coins, a level and the kill count; the panels read and spend coins and
 * kills through them. Start publishes the instance through Inst. If OpenUpgrade was set
 * beforehand, Start opens the upgrade panel once and clears the flag.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieMain
{
  public class PursuitZombieMainUI : MonoBehaviour
  {
    public static PursuitZombieMainUI Inst;
    private GameObject _canvas;
    private Text _txtCoin;
    public static bool OpenUpgrade;

    private void Start()
    {
      PursuitZombieMainUI.Inst = this;
      this._canvas = GameObject.Find("MainCanvas");
      Transform main = this._canvas.transform.Find("Main");
      Transform explain = this._canvas.transform.Find("Explain");
      Transform upgrade = this._canvas.transform.Find("Upgrade");
      Transform item = this._canvas.transform.Find("Item");
      Transform txtNoMoney = this._canvas.transform.Find("txtNoMoney");
      main.Find("btnStart").GetComponent<Button>().onClick.AddListener(this.OnLoadGame);
      // Each menu button only activates its panel; BtnClose wires the matching close buttons.
      main.Find("btnExplain").GetComponent<Button>().onClick.AddListener(() =>
      {
        explain.gameObject.SetActive(true);
      });
      main.Find("btnUpgrade").GetComponent<Button>().onClick.AddListener(() =>
      {
        upgrade.gameObject.SetActive(true);
      });
      main.Find("btnItem").GetComponent<Button>().onClick.AddListener(() =>
      {
        item.gameObject.SetActive(true);
      });
      this._txtCoin = main.Find("Coin/Text").GetComponent<Text>();
      this.BtnClose(new Transform[]
      {
        explain,
        upgrade,
        item
      });
      // The panel helpers are not stored, because the button listeners they register keep them
      // alive.
      new PursuitZombieItemUI(item, txtNoMoney);
      new SoldierUpgradeUI(upgrade, txtNoMoney);
      new BulletUpgradeUI(main, txtNoMoney);
      // OpenUpgrade is a one-shot request, cleared after use so a later menu load starts on the
      // main view.
      if (!PursuitZombieMainUI.OpenUpgrade)
        return;
      upgrade.gameObject.SetActive(true);
      PursuitZombieMainUI.OpenUpgrade = false;
    }

    private void Update()
    {
      this._txtCoin.text = PursuitZombieMainUI.GetCoin().ToString();
    }

    private void OnLoadGame()
    {
      // Level is fixed at 0, so this always loads the scene named game_0.
      int level = 0;
      SceneManager.LoadScene("game_" + level);
    }

    private void BtnClose(Transform[] transforms)
    {
      foreach (Transform t in transforms)
      {
        Transform btnClose = t.Find("btnClose");
        if (btnClose == null)
        {
          // A panel without a btnClose child is logged and gets no close action.
          Debug.LogError(t.name + " not have close");
        }
        else
        {
          // The lambda captures t. foreach gives each iteration its own variable, so each button
          // closes its own panel.
          btnClose.GetComponent<Button>().onClick.AddListener(() =>
          {
            t.gameObject.SetActive(false);
          });
        }
      }
    }

    public static void SetCoin(int coin)
    {
      PlayerPrefs.SetInt("coin", coin);
    }

    public static void AddCoin(int coin)
    {
      // With no stored key, the amount itself becomes the balance, as if starting from 0.
      if (PlayerPrefs.HasKey("coin"))
      {
        PlayerPrefs.SetInt("coin", PursuitZombieMainUI.GetCoin() + coin);
      }
      else
        PlayerPrefs.SetInt("coin", coin);
    }

    public static void DecCoin(int coin)
    {
      if (PlayerPrefs.HasKey("coin"))
      {
        // There is no floor at zero; the menu's purchase code checks GetCoin before calling this.
        PlayerPrefs.SetInt("coin", PursuitZombieMainUI.GetCoin() - coin);
      }
      else
        PlayerPrefs.SetInt("coin", -coin);
    }

    public static int GetCoin()
    {
      if (PlayerPrefs.HasKey("coin"))
        return PlayerPrefs.GetInt("coin");
      return 0;
    }

    public static void SetLevel(int level)
    {
      PlayerPrefs.SetInt("level", level);
    }

    public static int GetLevel()
    {
      if (PlayerPrefs.HasKey("level"))
        return PlayerPrefs.GetInt("level");
      return 0;
    }

    public static void AddKill(int kill)
    {
      if (PlayerPrefs.HasKey("kill"))
      {
        PlayerPrefs.SetInt("kill", PursuitZombieMainUI.GetKill() + kill);
      }
      else
        PlayerPrefs.SetInt("kill", kill);
    }

    public static int GetKill()
    {
      // Both branches yield 0 when the key is missing.
      if (PlayerPrefs.HasKey("kill"))
        return PlayerPrefs.GetInt("kill", 0);
      return 0;
    }
  }
}
