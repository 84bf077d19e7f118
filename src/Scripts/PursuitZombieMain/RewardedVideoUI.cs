using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.PursuitZombieMain
{
  public class RewardedVideoUI : MonoBehaviour
  {
    public int AddCoint = 200;
    public string ChangeCoinText;
    public Button[] BtnRewardAds;
    private static Action _rewardCallback;

    private void Start()
    {
      this.ShowAdsBtn();
      PursuitZombieTimers.Inst.Add(3f, 1, new TimerCallback(this.TimeCheck));
    }

    private void OnDestroy()
    {
      PursuitZombieTimers.Inst.Remove(new TimerCallback(this.TimeCheck));
    }

    private void ShowAdsBtn()
    {
      foreach (Button btnRewardAd in this.BtnRewardAds)
      {
        if ((bool) (UnityEngine.Object) btnRewardAd)
          btnRewardAd.onClick.AddListener(new UnityAction(this.OnClick));
      }
      if (!Ads.Inst.IsReadyReward())
      {
        foreach (Button btnRewardAd in this.BtnRewardAds)
        {
          if ((bool) (UnityEngine.Object) btnRewardAd)
            ((Component) btnRewardAd).gameObject.SetActive(false);
        }
        PursuitZombieTimers.Inst.Add(5f, 0, new TimerCallback(this.TimeCheck));
      }
      else
      {
        foreach (Button btnRewardAd in this.BtnRewardAds)
        {
          if ((bool) (UnityEngine.Object) btnRewardAd)
            ((Component) btnRewardAd).gameObject.SetActive(true);
        }
      }
      if (!(this.ChangeCoinText != null))
        return;
      foreach (Button btnRewardAd in this.BtnRewardAds)
      {
        if (!((UnityEngine.Object) btnRewardAd == (UnityEngine.Object) null))
        {
          Transform transform = ((Component) btnRewardAd).transform.Find(this.ChangeCoinText);
          if ((UnityEngine.Object) transform == (UnityEngine.Object) null)
          {
            Debug.LogWarning((object) "激励按钮没有txtCoin");
          }
          else
          {
            Text component = transform.GetComponent<Text>();
            if ((UnityEngine.Object) component == (UnityEngine.Object) null)
              Debug.LogWarning((object) string.Empty);
            else
              component.text = "+" + (object) this.AddCoint;
          }
        }
      }
    }

    private void TimeCheck(object param)
    {
      if (this.BtnRewardAds == null)
        return;
      foreach (Button btnRewardAd in this.BtnRewardAds)
      {
        if (!((UnityEngine.Object) btnRewardAd == (UnityEngine.Object) null) && (bool) (UnityEngine.Object) ((Component) btnRewardAd).gameObject && !((Component) btnRewardAd).gameObject.activeSelf)
        {
          Debug.Log((object) "TimeCheck");
          ((Component) btnRewardAd).gameObject.SetActive(Ads.Inst.IsReadyReward());
        }
      }
    }

    public void OnClick()
    {
      Ads.Inst.ShowRewarded((Action) (() =>
      {
        PursuitZombieMainUI.AddCoin(this.AddCoint);
      }), (Action) null);
    }
  }
}
