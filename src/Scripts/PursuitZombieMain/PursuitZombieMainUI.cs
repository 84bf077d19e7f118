using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using UnityEngine;
using UnityEngine.Events;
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
      Button component1 = main.Find("btnStart").GetComponent<Button>();
      component1.onClick.AddListener(new UnityAction(this.OnLoadGame));
      Button component2 = main.Find("btnExplain").GetComponent<Button>();
      component2.onClick.AddListener((UnityAction) (() =>
      {
        ((Component) explain).gameObject.SetActive(true);
      }));
      Button component3 = main.Find("btnUpgrade").GetComponent<Button>();
      component3.onClick.AddListener((UnityAction) (() =>
      {
        ((Component) upgrade).gameObject.SetActive(true);
      }));
      Button component4 = main.Find("btnItem").GetComponent<Button>();
      component4.onClick.AddListener((UnityAction) (() =>
      {
        ((Component) item).gameObject.SetActive(true);
      }));
      this._txtCoin = main.Find("Coin/Text").GetComponent<Text>();
      this.BtnClose(new Transform[3]
      {
        explain,
        upgrade,
        item
      });
      new PursuitZombieItemUI(item, txtNoMoney);
      new SoldierUpgradeUI(upgrade, txtNoMoney);
      new BulletUpgradeUI(main, txtNoMoney);
      if (!PursuitZombieMainUI.OpenUpgrade)
        return;
      ((Component) upgrade).gameObject.SetActive(true);
      PursuitZombieMainUI.OpenUpgrade = false;
    }

    private void Update()
    {
      this._txtCoin.text = PursuitZombieMainUI.GetCoin().ToString();
    }

    private void OnLoadGame()
    {
      int level = 0;
      SceneManager.LoadScene("game_" + (object) level);
    }

    private void BtnClose(Transform[] transforms)
    {
      foreach (Transform t in transforms)
      {
        Transform transform = t.Find("btnClose");
        if ((Object) transform == (Object) null)
        {
          Debug.LogError((object) (((Object) t).name + " not have close"));
        }
        else
        {
          Button component = transform.GetComponent<Button>();
          component.onClick.AddListener((UnityAction) (() =>
          {
            ((Component) t).gameObject.SetActive(false);
          }));
        }
      }
    }

    public static void SetCoin(int coin)
    {
      PlayerPrefs.SetInt("coin", coin);
    }

    public static void AddCoin(int coin)
    {
      if (PlayerPrefs.HasKey("coin"))
      {
        int coin1 = PursuitZombieMainUI.GetCoin();
        PlayerPrefs.SetInt("coin", coin1 + coin);
      }
      else
        PlayerPrefs.SetInt("coin", coin);
    }

    public static void DecCoin(int coin)
    {
      if (PlayerPrefs.HasKey("coin"))
      {
        int coin1 = PursuitZombieMainUI.GetCoin();
        PlayerPrefs.SetInt("coin", coin1 - coin);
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
        int kill1 = PursuitZombieMainUI.GetKill();
        PlayerPrefs.SetInt("kill", kill1 + kill);
      }
      else
        PlayerPrefs.SetInt("kill", kill);
    }

    public static int GetKill()
    {
      if (PlayerPrefs.HasKey("kill"))
        return PlayerPrefs.GetInt("kill", 0);
      return 0;
    }
  }
}
