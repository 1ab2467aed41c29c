// Stand-in for the LG SDK's mediation ads (ByteDance.Union), not the SDK itself: an ad with no unit id fails to
// load; with one it loads, shows, plays to its end a second later and closes; a reward ad shown to its end
// verifies the reward.
// Every answer comes on a later frame; a disposed ad answers nothing.
using System;

namespace ByteDance.Union
{
    public class LGBaseAd
    {
        public const int NoAdUnitId = 40018;
        bool disposed;

        public void Dispose()
        {
            disposed = true;
        }

        protected void Later(Action answer, float delay = 0)
        {
            UnitThreadUtil.QueueOnMainThread(() =>
            {
                if (!disposed)
                {
                    answer();
                }
            }, delay);
        }

        protected void Load(string adId, Action<int, string> onError, Action onLoaded)
        {
            Later(() =>
            {
                if (string.IsNullOrEmpty(adId))
                {
                    onError?.Invoke(NoAdUnitId, "the ad unit id is empty");
                }
                else
                {
                    onLoaded?.Invoke();
                }
            });
        }

        protected void Show(Action onShow, Action onEnd, Action onClose)
        {
            Later(() => onShow?.Invoke());
            Later(() =>
            {
                onEnd?.Invoke();
                onClose?.Invoke();
            }, 1);
        }
    }

    public class LGFullScreenVideoAdRequestParams
    {
        public string android_AdId;
        public string ios_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
    }

    public class LGAbsFullScreenVideoAd : LGBaseAd
    {
        public Action<int, string> OnLoadError;
        public Action OnFullScreenVideoAdLoaded;
        public Action OnFullScreenVideoAdCached;
        public Action OnAdShow_Interaction;
        public Action OnVideoAdClick_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoError_Interaction;
        public Action OnSkippedVideo_Interaction;
        public Action OnVideoComplete_Interaction;

        public void LoadFullScreenAd(LGFullScreenVideoAdRequestParams requestParams)
        {
            Load(requestParams.android_AdId, OnLoadError, () => OnFullScreenVideoAdLoaded?.Invoke());
        }

        public void ShowFullScreenAd()
        {
            Show(() => OnAdShow_Interaction?.Invoke(), () => OnVideoComplete_Interaction?.Invoke(), () => OnAdClose_Interaction?.Invoke());
        }
    }

    public class LGRewardVideoAdRequestParams
    {
        public string android_AdId;
        public string ios_AdId;
    }

    public class LGAbsRewardVideoAd : LGBaseAd
    {
        public Action<int, string> OnLoadError;
        public Action OnRewardVideoAdLoaded;
        public Action OnRewardVideoAdCached;
        public Action OnAdShow_Interaction;
        public Action OnAdVideoBarClick_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoError_Interaction;
        public Action<bool, int, string> OnRewardVerify_Interaction;

        public void LoadRewardAd(LGRewardVideoAdRequestParams requestParams)
        {
            Load(requestParams.android_AdId, OnLoadError, () => OnRewardVideoAdLoaded?.Invoke());
        }

        /// <summary> The video plays to its end, so the reward is verified before the ad closes. </summary>
        public void ShowRewardAd()
        {
            Show(() => OnAdShow_Interaction?.Invoke(), () => OnRewardVerify_Interaction?.Invoke(true, 1, "reward"), () => OnAdClose_Interaction?.Invoke());
        }
    }

    public class LGMediationAdService
    {
        public LGAbsFullScreenVideoAd CreateFullScreenVideoAd()
        {
            return new LGAbsFullScreenVideoAd();
        }

        public LGAbsRewardVideoAd CreateRewardVideoAd()
        {
            return new LGAbsRewardVideoAd();
        }
    }

    public static class LGSDKAd
    {
        public static readonly LGMediationAdService MediationAdService = new LGMediationAdService();
    }
}
