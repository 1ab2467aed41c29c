/*
 * Shared lifecycle for one ad slot. OnInit registers events and preloads; the load callbacks mark
 * the ad available and reset the retry count; a failed load disposes the ad and may queue another
 * PreLoad. ShowAd clears the availability and result flags, stores the caller's callback and asks
 * the subclass to show the ad. If nothing was ready or the show call fails, OnClose runs at once.
 * OnClose disposes the shown ad, starts the next preload and hands the reward and click flags to
 * the callback once.
 */
using System;
using ByteDance.Union;
using UnityEngine;

namespace Melravan.SDK
{

    public abstract class AdsBase : IMelravanSDKListener
    {
        protected string moduleName = "AdsBase";
        /// <summary> 广告请求重试次数 -1表示无限重试 0表示不进行重试 </summary>
        protected int retryCount = -1;
        /// <summary> 广告请求重试时间间隔 </summary>
        protected float retryTime = 30;

        /// <summary>
        /// Receives (isRewarded, isJumpLink) from OnClose and is then cleared, so it fires at most
        /// once per ShowAd.
        /// </summary>
        protected Action<bool, bool> callback = null;

        protected bool isJumpLink = false;
        protected bool isRewarded = false;

        /// <summary>
        /// The current mediation ad. Subclasses create it in PreLoad, and this class disposes and
        /// nulls it on load failure and on close.
        /// </summary>
        protected LGBaseAd absMediation = null;

        protected bool isAvailable = false;
        /// <summary>
        /// Failed loads since the last success; OnLoadSuc and OnLoadCached reset it to 0.
        /// </summary>
        protected int curRetryCount = 0;

        public AdsBase(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public AdsBase()
        {
        }

        protected void Log(string format, params object[] args)
        {
            if (!MelravanSdkUtils.ShowLog) return;
            string _msg = string.Format("AD({0}) : {1}", moduleName, format);
            // The tag-wrapped message becomes the format string, so args fill its placeholders
            // here.
            Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF33FF", _msg), args);
        }

        public virtual void OnInit()
        {
            Log("OnInit");
            RegisterEvents();
            PreLoad();
        }

        public virtual void OnDestroy()
        {
            Log("OnDestroy");
            UnRegisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            Log("RegisterEvents");
        }
        protected virtual void UnRegisterEvents()
        {
            Log("UnRegisterEvents");
        }

        /// <summary>
        /// 预加载广告
        /// </summary>
        protected virtual void PreLoad()
        {
            Log("PreLoad");
        }

        #region 广告默认回调

        /// <summary> 广告数据请求成功 </summary>
        protected virtual void OnLoadSuc()
        {
            curRetryCount = 0;
            isAvailable = true;
            Log("OnLoadSuc");
        }

        /// <summary> 广告物料缓存成功 </summary>
        protected virtual void OnLoadCached()
        {
            curRetryCount = 0;
            isAvailable = true;
            Log("OnLoadCached");
        }

        /// <summary> 广告请求失败 </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        protected virtual void OnLoadFail(int code, string msg)
        {
            Log("OnLoadFail code = {0}, msg = {1}", code, msg);
            if (absMediation != null)
            {
                absMediation.Dispose();
                absMediation = null;
            }
            
            // <summary> 此广告是否需要重试 </summary>
            if (retryCount == -1 || ++curRetryCount <= retryCount)
            {
                // Reached when retryCount is -1, which short-circuits so failures are not counted,
                // or when the count is still within retryCount. With retryCount 2, the first and
                // second failures queue PreLoad again and the third does not; with 0, no failure
                // is retried.
                UnitThreadUtil.QueueOnMainThread(() => PreLoad(), retryTime);
            }
        }

        protected virtual void OnShow()
        {
            Log("OnShow");
            // Audio is turned off while the ad shows and turned back on in OnClose.
            MelravanSdkUtils.SetAudio(false);
        }

        protected virtual void OnShowFailed()
        {
            Log("OnShowFailed");
        }

        protected virtual void OnTimeOver()
        {
            Log("OnTimeOver");
        }

        protected virtual void OnSkip()
        {
            Log("OnSkip");
        }

        protected virtual void OnClick()
        {
            Log("OnClick");
            // Passed to the callback as its second flag.
            isJumpLink = true;
        }

        protected virtual void OnPreClose()
        {
        }

        protected virtual void OnClose()
        {
            Log("OnClose");
            // Disposed before PreLoad because a subclass's PreLoad may put a new ad into
            // absMediation.
            if (absMediation != null)
            {
                absMediation.Dispose();
                absMediation = null;
            }

            PreLoad();

            OnPreClose();

            MelravanSdkUtils.SetAudio(true);

            if (callback != null)
            {
                // The flags are cleared only after the callback has read them.
                callback(isRewarded, isJumpLink);
                callback = null;
            }
            isRewarded = false;
            isJumpLink = false;
        }
        /// <summary> 此方法需要请求服务端校验 成功后服务端推送客户端才会调用 </summary>
        protected virtual void OnRewardVerify()
        {
            Log("OnRewardVerify");
            // Passed to the callback as its first flag; ShowAd clears it, so it only reflects the
            // ad shown since then.
            isRewarded = true;
        }

        #endregion // 广告默认回调

        public void ShowAd(Action<bool, bool> callback)
        {
            Log("ShowAd");
            // Availability is read before it is cleared. A second ShowAd before the next load
            // finishes therefore finds no ad and closes at once, and the callback gets false for
            // both flags.
            bool _isAvailable = IsAvailable();
            isAvailable = false;
            isJumpLink = false;
            isRewarded = false;
            this.callback = callback;

            //先判断广告可用性然后是无效立即调用回调
            if (!_isAvailable || !ShowMediationAd())
            {
                OnClose();
            }
        }

        public virtual bool IsAvailable()
        {
            return isAvailable;
        }

        /// <summary>
        /// 展示传入的广告
        /// </summary>
        protected abstract bool ShowMediationAd();
    }
}
