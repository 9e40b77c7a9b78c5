// A stand-in for the ad service: no ads are shown here. A page banner is written out; a rewarded
// video is written out and pays its reward on the next frame, never inside the call.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager singleton;

    private Action pendingReward;

    private void Awake()
    {
        singleton = this;
    }

    private void Update()
    {
        if (pendingReward == null)
        {
            return;
        }

        Action reward = pendingReward;
        pendingReward = null;
        reward();
    }

    public void ShowPageBanner()
    {
        Debug.Log("Ads: page banner shown");
    }

    public void ShowRewardedVideo(Action onReward, Action onFail, Action onClose, bool isShowQuestion)
    {
        Debug.Log("Ads: rewarded video shown");
        pendingReward = onReward;
    }

    public void CloseCurrentPanelQuestion()
    {
        pendingReward = null;
    }
}
