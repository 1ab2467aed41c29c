/*
 * Loads and shows a reward video ad through LGSDKAd's mediation service as an AdsBase module.
 * PreLoad creates the ad only when IsAvailable reports none, hooks the load callbacks, reports a
 * request event and asks for the ad with the unit ids held by MelravanSdkUtils.Instance. A failed
 * load reports its code, and a loaded or cached one reports "2000"; each then hands over to the
 * matching AdsBase method. Only the loaded callback also hooks the show, click, close, error and
 * verify callbacks, which pass on to AdsBase's OnShow, OnClick, OnClose, OnShowFailed and
 * OnRewardVerify. ShowMediationAd plays whatever ad absMediation holds.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    /// <summary>
    /// Reward video ad through the mediation service; the reward is set when the SDK verifies it, before the
    /// close hands it to the callback.
    /// </summary>
    public sealed class RewardVideoAdManager : AdsBase
    {
        public RewardVideoAdManager()
        {
            moduleName = "RewardVideo";
        }

        public RewardVideoAdManager(string moduleName) : base(moduleName)
        {
        }

        /// <summary>
        /// 预加载并缓存激励视频广告
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();
            if (IsAvailable())
            {
                return;
            }

            // absMediation, kept by AdsBase, now holds a new reward ad; the casts below treat it
            // as LGAbsRewardVideoAd.
            absMediation = LGSDKAd.MediationAdService.CreateRewardVideoAd();
            (absMediation as LGAbsRewardVideoAd).OnLoadError = OnLoadFail;
            (absMediation as LGAbsRewardVideoAd).OnRewardVideoAdLoaded = OnLoadSuc;
            (absMediation as LGAbsRewardVideoAd).OnRewardVideoAdCached = OnLoadCached;

            // LGBaseAd.Load fails a load whose Android id is empty with code 40018, which
            // OnLoadFail then reports as the text "40018".
            LGRewardVideoAdRequestParams requestParams = new LGRewardVideoAdRequestParams();
            requestParams.android_AdId = MelravanSdkUtils.Instance.RewardGroupId_Android;
            requestParams.ios_AdId = MelravanSdkUtils.Instance.RewardGroupId_IOS;

            MelravanSdkUtilsReporterCommon.melravan_game_request("激励视频");
            (absMediation as LGAbsRewardVideoAd).LoadRewardAd(requestParams);
        }

        //展示广告
        protected override bool ShowMediationAd()
        {
            // False only when no ad has been created yet; true means the show was asked for, not
            // that the video played.
            if (absMediation != null)
            {
                (absMediation as LGAbsRewardVideoAd).ShowRewardAd();
                return true;
            }
            return false;
        }

        protected override void OnLoadFail(int code, string msg)
        {
            MelravanSdkUtilsReporterCommon.melravan_game_send("激励视频", code.ToString());
            base.OnLoadFail(code, msg);
        }

        protected override void OnLoadSuc()
        {
            MelravanSdkUtilsReporterCommon.melravan_game_send("激励视频", "2000");
            base.OnLoadSuc();
            //RegisterRewardVideoAdInteractionListener方法必须在ShowRewardAd之前调用，否则广告点击无效获取不到激励
            RegisterRewardVideoAdInteractionListener();
        }

        protected override void OnLoadCached()
        {
            MelravanSdkUtilsReporterCommon.melravan_game_send("激励视频", "2000");
            base.OnLoadCached();
        }

        #region OnRewardVideoEvent

        private void RegisterRewardVideoAdInteractionListener()
        {
            if (absMediation == null)
            {
                Debug.Log("RegisterRewardVideoAdInteractionListener Error : absMediation is null");
                return;
            }
            (absMediation as LGAbsRewardVideoAd).OnAdShow_Interaction = OnRewardVideoAdShow;
            (absMediation as LGAbsRewardVideoAd).OnAdVideoBarClick_Interaction = OnRewardVideoAdClick;
            (absMediation as LGAbsRewardVideoAd).OnAdClose_Interaction = OnRewardVideoAdClosed;
            (absMediation as LGAbsRewardVideoAd).OnVideoError_Interaction = OnVideoError;
            (absMediation as LGAbsRewardVideoAd).OnRewardVerify_Interaction = OnRewardVideoVerify;
        }

        private void OnRewardVideoAdShow()
        {
            base.OnShow();
        }
        private void OnRewardVideoAdClick()
        {
            base.OnClick();
        }
        private void OnRewardVideoAdClosed()
        {
            base.OnClose();
        }
        private void OnVideoError()
        {
            base.OnShowFailed();
        }
        /// <summary>
        /// An unverified reward is dropped, and the amount and name are never used.
        /// </summary>
        private void OnRewardVideoVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            if (rewardVerify)
            {
                base.OnRewardVerify();
            }
        }

        #endregion // OnRewardVideoEvent
    }
}
