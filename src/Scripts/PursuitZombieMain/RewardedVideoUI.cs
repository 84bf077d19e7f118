/*
 * Shows rewarded-ad buttons when Ads reports a rewarded ad is ready, and passes Ads a callback
 * that adds AddCoint coins. Buttons that are not ready are hidden and rechecked by timers. One
 * check runs after 3 seconds from Start, and a repeating 5-second check is added when no ad was
 * ready. OnDestroy removes both, since they share the TimeCheck callback.
 */
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieCommon;
using System;
using UnityEngine;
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
      PursuitZombieTimers.Inst.Add(3f, 1, this.TimeCheck);
    }

    private void OnDestroy()
    {
      PursuitZombieTimers.Inst.Remove(this.TimeCheck);
    }

    private void ShowAdsBtn()
    {
      foreach (Button btnRewardAd in this.BtnRewardAds)
      {
        // Unity's overloaded bool test skips unassigned or destroyed buttons.
        if (btnRewardAd)
          btnRewardAd.onClick.AddListener(this.OnClick);
      }
      if (!Ads.Inst.IsReadyReward())
      {
        foreach (Button btnRewardAd in this.BtnRewardAds)
        {
          if (btnRewardAd)
            btnRewardAd.gameObject.SetActive(false);
        }
        PursuitZombieTimers.Inst.Add(5f, 0, this.TimeCheck);
      }
      else
      {
        foreach (Button btnRewardAd in this.BtnRewardAds)
        {
          if (btnRewardAd)
            btnRewardAd.gameObject.SetActive(true);
        }
      }
      // Label rewriting is skipped only when ChangeCoinText is null; an unmatched child name just
      // logs a warning per button.
      if (this.ChangeCoinText == null)
        return;
      foreach (Button btnRewardAd in this.BtnRewardAds)
      {
        if (btnRewardAd != null)
        {
          Transform txtCoin = btnRewardAd.transform.Find(this.ChangeCoinText);
          if (txtCoin == null)
          {
            Debug.LogWarning("激励按钮没有txtCoin");
          }
          else
          {
            Text text = txtCoin.GetComponent<Text>();
            if (text == null)
              Debug.LogWarning(string.Empty);
            else
              text.text = "+" + this.AddCoint;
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
        // Only hidden buttons are rechecked, so this timer never hides a button that is already
        // visible.
        if (btnRewardAd != null && btnRewardAd.gameObject != null && !btnRewardAd.gameObject.activeSelf)
        {
          Debug.Log("TimeCheck");
          btnRewardAd.gameObject.SetActive(Ads.Inst.IsReadyReward());
        }
      }
    }

    public void OnClick()
    {
      Ads.Inst.ShowRewarded(() =>
      {
        // The reward goes straight to PlayerPrefs, so the main menu's per-frame coin text shows
        // it.
        PursuitZombieMainUI.AddCoin(this.AddCoint);
      }, null);
    }
  }
}
