/*
 * Full-screen video slot built on AdsBase. PreLoad creates an ad from LGSDKAd.MediationAdService
 * and routes its load error, loaded and cached callbacks to the base handlers. It then requests
 * the ad with the per-platform ad IDs from MelravanSdkUtils.Instance and the current screen
 * orientation. Each request and each load result is reported through
 * MelravanSdkUtilsReporterCommon. Once the ad loads, its show, click, close, error, skip and
 * completion callbacks go to the matching AdsBase handlers, and ShowMediationAd plays the ad if
 * one exists.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{
    /// <summary>
    /// Full-screen video ad through the mediation service; its close runs the shared close
    /// handling.
    /// </summary>
    public sealed class FullScreenAdManager : AdsBase
    {
        public static event Action Mediation_FullScreenVideoAd_OnRequest;
        /// <summary>
        /// The parameterless constructor sets the module name used in log output; the other
        /// constructor passes the name to AdsBase.
        /// </summary>
        public FullScreenAdManager()
        {
            moduleName = "FullScreenAd";
        }

        public FullScreenAdManager(string moduleName) : base(moduleName)
        {
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

        }
        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
        }

        /// <summary>
        /// 预加载并缓存插屏视频广告
        /// </summary>
        protected override void PreLoad()
        {
            base.PreLoad();
            // A loaded ad is kept. ShowAd clears availability first, so the PreLoad that OnClose
            // runs after a show creates a new ad.
            if (IsAvailable())
            {
                return;
            }

            // Stored in absMediation, which AdsBase disposes on load failure and on close; the
            // casts below reach the ad's full-screen members.
            absMediation = LGSDKAd.MediationAdService.CreateFullScreenVideoAd();
            (absMediation as LGAbsFullScreenVideoAd).OnLoadError = OnLoadFail;
            (absMediation as LGAbsFullScreenVideoAd).OnFullScreenVideoAdLoaded = OnLoadSuc;
            (absMediation as LGAbsFullScreenVideoAd).OnFullScreenVideoAdCached = OnLoadCached;

            LGFullScreenVideoAdRequestParams requestParams = new LGFullScreenVideoAdRequestParams();
            requestParams.android_AdId = MelravanSdkUtils.Instance.FullScreenGroupId_Android;
            requestParams.ios_AdId = MelravanSdkUtils.Instance.FullScreenGroupId_IOS;

            // Portrait and upside-down portrait request orientation 1; any other orientation
            // requests 2.
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                requestParams.videoPlayOrientation = 1;
            }
            else
            {
                requestParams.videoPlayOrientation = 2;
            }

            requestParams.isExpressAd = true;
            
            MelravanSdkUtilsReporterCommon.melravan_game_request("插屏视频");
            (absMediation as LGAbsFullScreenVideoAd).LoadFullScreenAd(requestParams);
        }

        protected override void OnPreClose()
        {
        }

        //展示广告
        protected override bool ShowMediationAd()
        {
            // Returning false makes ShowAd call OnClose at once, so the caller still gets its
            // callback.
            if (absMediation != null)
            {
                (absMediation as LGAbsFullScreenVideoAd).ShowFullScreenAd();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the failure code before the base handler disposes the ad and decides whether to
        /// retry.
        /// </summary>
        protected override void OnLoadFail(int code, string msg)
        {
            MelravanSdkUtilsReporterCommon.melravan_game_send("插屏视频", code.ToString());
            base.OnLoadFail(code, msg);
        }

        protected override void OnLoadSuc()
        {
            // A successful load and a cached load both report the same fixed result code.
            MelravanSdkUtilsReporterCommon.melravan_game_send("插屏视频", "2000");
            base.OnLoadSuc();
            //RegisterFullScreenVideoAdInteractionListener方法必须在ShowFullScreenAd之前调用，否则会导致激励视频广告点击无效广告获取不到激励
            RegisterFullScreenVideoAdInteractionListener();
        }

        protected override void OnLoadCached()
        {
            MelravanSdkUtilsReporterCommon.melravan_game_send("插屏视频", "2000");
            base.OnLoadCached();
        }

        #region OnFullVideoEvent

        private void RegisterFullScreenVideoAdInteractionListener()
        {
            // Without an ad object there is nothing to attach the callbacks to, so the method only
            // logs and returns.
            if (absMediation == null)
            {
                Debug.Log("RegisterFullScreenVideoAdInteractionListener Error : absMediation is null");
                return;
            }
            (absMediation as LGAbsFullScreenVideoAd).OnAdShow_Interaction = OnFullVideoAdShow;
            (absMediation as LGAbsFullScreenVideoAd).OnVideoAdClick_Interaction = OnFullVideoAdClick;
            (absMediation as LGAbsFullScreenVideoAd).OnAdClose_Interaction = OnFullVideoAdClosed;
            (absMediation as LGAbsFullScreenVideoAd).OnVideoError_Interaction = OnVideoError;
            (absMediation as LGAbsFullScreenVideoAd).OnSkippedVideo_Interaction = OnSkippedVideo;
            (absMediation as LGAbsFullScreenVideoAd).OnVideoComplete_Interaction = OnVideoComplete;
        }

        /// <summary>
        /// Each handler below forwards one ad event to the AdsBase handler with the same role; show
        /// turns audio off, and close runs the full close sequence.
        /// </summary>
        private void OnFullVideoAdShow()
        {
            base.OnShow();
        }
        private void OnFullVideoAdClick()
        {
            base.OnClick();
        }
        private void OnFullVideoAdClosed()
        {
            base.OnClose();
        }
        private void OnVideoError()
        {
            base.OnShowFailed();
        }
        private void OnVideoComplete()
        {
            // Completion and skip leave the ad on screen; only its close runs the close handling.
            base.OnTimeOver();
        }
        private void OnSkippedVideo()
        {
            base.OnSkip();
        }

        #endregion // OnFullVideoEvent
    }
}
