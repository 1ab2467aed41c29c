/*
 * Wraps a mobile game SDK behind one persistent scene object. It initializes the core SDK once,
 * passes login, real-name and anti-addiction results on to static callbacks and events, and offers
 * static helpers for analytics and ads. Awake registers the singleton and ad ids, Start auto-inits
 * when enabled, and Init installs the global SDK callbacks and creates the reward-video and
 * full-screen ad modules. When the SDK reports success, OnSdkInitFinish initializes each module
 * and raises OnSdkInitFinished, while a failure quits the application. Static members read through
 * _instance, so after OnDestroy they fall back to defaults.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using Melravan.SDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MelravanSdkUtils : MonoBehaviour
{
    /// <summary> 激励视频广告游戏组id </summary>
    public string RewardGroupId_Android = "";
    public string RewardGroupId_IOS = "";

    /// <summary> 插屏广告游戏组id </summary>
    public string FullScreenGroupId_Android = "";
    public string FullScreenGroupId_IOS = "";

    /// <summary> 开屏广告游戏组id </summary>
    public string SplashAdGroupId_Android = "";
    public string SplashAdGroupId_IOS = "";
    /// <summary> 是否打印SDK Log </summary>
    public bool LogPrint = true;
    
    public bool AutoInitSdk = true;

    public bool Ads_Splash;
    public bool Ads_RewardVideo;
    public bool Ads_FullScreen;

    /// <summary> SDK广告游戏模块 </summary>
    public enum SDKModule
    {
        RewardVideo,//激励视频
        FullScreenAd,//插屏广告
    }

    /// <summary>
    /// Ad modules keyed by kind. Init fills this map and OnDestroy empties it. Ad calls look
    /// modules up through GetModule, so before Init they find nothing.
    /// </summary>
    private readonly Dictionary<SDKModule, IMelravanSDKListener> modules = new Dictionary<SDKModule, IMelravanSDKListener>();

    /// <summary>
    /// Set at the start of Init, before the SDK answers, so it means init was requested, not that
    /// it succeeded. IsSdkInitFinished marks success.
    /// </summary>
    public bool IsInitialized { get; private set; }
    public static bool ShowLog
    {
        get
        {
            // With no live instance, logging is off.
            if (_instance != null)
            {
                return _instance.LogPrint;
            }
            return false;
        }
    }

    /// <summary>
    /// Does nothing with no instance, nor once the instance has been initialized, for example by the
    /// auto-init in Start.
    /// </summary>
    public static void Initialize()
    {
        if (_instance != null)
        {
            _instance.Init();
        }
    }

    private static MelravanSdkUtils _instance;
    public static MelravanSdkUtils Instance => _instance;

    public static event Action OnSdkInitFinished;
    public static bool IsSdkInitFinished { get; private set; }
    /// <summary>
    /// Assigned by callers. SetAudio forwards to it and does nothing while it is null.
    /// </summary>
    public static Action<bool> enableAudio;
    /// <summary>
    /// Raised with a prompt type (1 when no play time is left, 5 otherwise), the SDK's auto-popup
    /// flag and the tip text. It is raised from the anti-addiction handler in Init.
    /// </summary>
    public static event System.Action<int, bool, string> OnSdkAntiAddiction;

    

    protected void Log(string format, params object[] args)
    {
        if (!ShowLog)
            return;
        // The format is wrapped in a color tag before the args are applied. The first Format
        // inserts it verbatim, so its placeholders survive: Log("x {0}", 5) prints "x 5" in
        // #FF33FF.
        Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF33FF", format), args);
    }

    
    public static void SetAudio(bool enable)
    {
        enableAudio?.Invoke(enable);
    }

    private void Awake()
    {
        // Each new instance replaces the singleton. Static accessors and SDK callbacks use
        // whichever instance ran Awake last.
        _instance = this;
        InitIds();
        var pRoot = transform.parent;
        // When the object has a parent, the parent is kept across scene loads, so the whole group
        // survives with it.
        if (pRoot != null)
        {
            DontDestroyOnLoad(pRoot);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        /// 初始化 LGUnityBackEvent
        UnitThreadUtil.QueueOnMainThread(() =>
        {
        });

        ///  初始化 UnityDispatcher
        UnityDispatcher.PostTask(() =>
        {
        });
        
    }

    void Start()
    {
        // When AutoInitSdk is off, the SDK stays uninitialized until Initialize is called.
        if (AutoInitSdk)
        {
            Init();
        }
    }

    private void OnDestroy()
    {
        // Lets every module release its resources before the map is cleared. With _instance null,
        // the static helpers return their defaults afterwards.
        foreach (var module in modules.Values)
        {
            module.OnDestroy();
        }

        modules.Clear();
        _instance = null;
    }
    #region SDK初始化
    private void Init()
    {
        // Stops Start and Initialize from both running init. The flag is set before the SDK call,
        // so a repeat call made while init is pending also returns.
        if (IsInitialized)
        {
            return;
        }
        IsInitialized = true;
        /// 调试 : LGSDK的版本号
        Debug.Log("CurrentSdkVersion : 2.2.4.0");
        ///  SDK初始化 开方法初始登录方法
        LGSDKCore.Init(
            InitSuccess, 
            InitFail
        );
        /// 注册防沉迷事件回调
        LGAbsRealName.GlobalAntiAddictionCallback = (result) =>
        {
            // Each anti-addiction trigger first queries the device's real-name state. That outcome
            // decides whether OnSdkAntiAddiction is raised and with which prompt type.
            string tipsInfo = "TriggerAntiAddiction 是否关闭应用：" + result.AutoPopup + "-- CanPlayTime : " +
                              result.CanPlayTime;
            Debug.Log(tipsInfo);
            RealNameCheck((ischeckSuc, obj1, obj2) =>
            {
                Debug.LogErrorFormat("RealNameCheck isSuc = {0}", ischeckSuc);
                // On a successful check, obj1 and obj2 carry the verified and adult flags as boxed
                // bools. On failure they carry the error code and message and are not read.
                if (ischeckSuc)
                {
                    /// 防沉迷提醒触发情况
                    ///(int ,bool,string) ---> (int promptType ,bool needCloseGame 是否有功能宿主进行强制提示 ,string msg 防沉迷触发的信息提示 ) 
                    if (!((bool) obj1) || !((bool) obj2))
                    {
                        // Only devices that are unverified or not adult get a prompt, and a
                        // verified adult gets none. The two branches below both raise type 1 and
                        // between them cover every case the outer test lets through.
                        if (result.CanPlayTime <= 0)
                        {
                            tipsInfo =
                                "【防沉迷提示】您今日的累计游戏时长已将达到上限，根据相关规定和要求，您今日将无法进入游戏，请合理安排游戏时间";
                            Debug.Log(tipsInfo);
                            if (!((bool) obj1))
                            {
                                OnSdkAntiAddiction?.Invoke(1, result.AutoPopup, tipsInfo);
                            }
                            else if ((bool) obj1 && !((bool) obj2))
                            {
                                OnSdkAntiAddiction?.Invoke(1, result.AutoPopup, tipsInfo);
                            }
                        }
                        else
                        {
                            tipsInfo =
                                "【防沉迷提示】根据相关规定和要求，您的游戏时间还剩" +
                                result.CanPlayTime + "分钟，请合理安排游戏时间";
                            Debug.Log(tipsInfo);
                            OnSdkAntiAddiction?.Invoke(5, result.AutoPopup, tipsInfo);
                        }
                    }
                }
                else
                {
                    // When the check itself fails, the prompt depends on CanPlayTime alone. Zero
                    // or less gives type 1, while 30 minutes left gives type 5 with 30 in the
                    // text.
                    if (result.CanPlayTime <= 0)
                    {
                        tipsInfo = "【防沉迷提示】您今日的累计游戏时长已将达到上限，根据相关规定和要求，您今日将无法进入游戏，请合理安排游戏时间";
                        Debug.Log(tipsInfo);
                        OnSdkAntiAddiction?.Invoke(1, result.AutoPopup, tipsInfo);
                    }
                    else
                    {
                        tipsInfo = "【防沉迷提示】根据相关规定和要求，您的游戏时间还剩" + result.CanPlayTime +
                                   "分钟，请合理安排游戏时间";
                        Debug.Log(tipsInfo);
                        OnSdkAntiAddiction?.Invoke(5, result.AutoPopup, tipsInfo);
                    }
                }

            });
        };
        
        LGAbsAccount.GlobalLoginSuccessCallback = (user, mode) =>
        {
            Debug.Log("登录成功---openID:" + user.OpenID);
            // Caches the user for GetUser, then forwards to whichever callback the latest
            // AccountLogin, AccountSwitch or AccountBind stored.
            lgUser = user;
            GlobalLoginSuccessCallback?.Invoke(user, mode);
        };
        
        LGAbsAccount.GlobalLoginFailCallback = (code, msg, mode) =>
        {
            Debug.Log("登录失败---code:" + code +"---msg:" + msg + "loginMode:" + mode);
            // Forwards to the latest stored fail callback, and nothing happens when none has been
            // set.
            GlobalLoginFailCallback?.Invoke(code, msg, mode);
        };
        
        

        /// 设置H5 组件监听方法
        LGSDKDevKit.DevKitBaseService.Android_RegisterDeepLinkInnerCallBack((message) =>
        {
            Debug.Log("收到H5消息" + message);
        });
        //激励视频
        modules.Add(SDKModule.RewardVideo, new RewardVideoAdManager("RewardVideo"));
        //插屏
        modules.Add(SDKModule.FullScreenAd, new FullScreenAdManager("FullScreenAd"));
    }

    /// <summary>
    /// Called from InitSuccess. Modules get OnInit before IsSdkInitFinished is set and subscribers
    /// are notified, so listeners of OnSdkInitFinished see initialized ads.
    /// </summary>
    public void OnSdkInitFinish()
    {
        Log("MelravanSdk OnSdkInitFinish");

        foreach (var module in modules.Values)
        {
            module.OnInit();
        }
        

        IsSdkInitFinished = true;
        OnSdkInitFinished?.Invoke();
        }

    private static void InitFail(int ivalue , string svalue)
    {
        // Any init failure ends the application.
        Application.Quit();
    }

    private static void InitSuccess(LGInitSuccessInfo lgInitSuccessInfo)
    {
        Debug.Log("deviceID = " + lgInitSuccessInfo.DeviceID + "--installID =  " + lgInitSuccessInfo.InstallID +
                  "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID);
        // This static callback reaches the component through Instance, so the instance must still
        // exist when the SDK answers.
        Instance.OnSdkInitFinish();
    }
    #endregion SDK初始化

    #region 埋点统计

    /// <summary>
    /// 立即对本地埋点数据进行发送
    /// <para>App 退出后触发上传发送</para>
    /// </summary>
    public static void Android_Flush()
    {
        LGSDKCore.AppLogService.Android_Flush();
    }

    /// <summary>
    /// 设置用户身份ID
    /// </summary>
    /// <param name="id"></param>
    public static void SetUserUniqueID(string id)
    {
        // A null id is skipped without calling the SDK. The setters below skip null arguments the
        // same way.
        if (id != null)
        {
            /// 发起SDK 用户埋点调用接口
            LGSDKCore.AppLogService.SetUserUniqueID(id);
        }
    }

    /// <summary>
    /// 追加自定义参数
    /// <para>UDID/USER_UNIQUE_ID/SSID/DID 需要在控制台添加白名单（优先级高于后台配置）才会生效</para>
    /// </summary>
    /// <param name="custom">添加的参数</param>
    public static void SetHeaderInfo(Dictionary<string, object> custom)
    {
        if (custom != null)
        {
            LGSDKCore.AppLogService.SetHeaderInfo(custom);
        }
    }


    /// <summary>
    /// 获取 AB 实验参数, 如果远程参数不存在, 返回 defaultValue 值
    /// <para>Android 兼容版本 4.5.0.5 或更高</para>
    /// </summary>
    /// <param name="key"> 参数 key</param>
    /// <param name="defaultValue"> 若对应key不存在时的默认值</param>
    /// <returns></returns>
    public static string GetAbConfig(string key, string defaultValue)
    {
        // Any exception from the SDK is swallowed and defaultValue is returned.
        var ret = defaultValue;
        try
        {
            ret = LGSDKCore.AppLogService.GetAbConfig(key, defaultValue);
        }
        catch (Exception)
        {
        }
        return ret;
    }


    /// <summary>
    ///  自定义事件上报，参数为空时上报 "{}"
    /// </summary>
    /// <param name="eventName"> 事件名称</param>
    /// <param name="paramJson"></param>
    public static void Report(string eventName, string paramJson = "")
    {
        // Events with a null or empty name are dropped silently.
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        OnEventV3(eventName, string.IsNullOrEmpty(paramJson) ? "{}" : paramJson);
    }
    /// <summary>
    /// 通过自定义事件上报，参数为 json 格式字符串
    /// </summary>
    /// <param name="label">事件名称</param>
    /// <param name="paramJson">事件扩展参数</param>
    public static void OnEventV3(string label, string paramJson)
    {
        LGSDKCore.AppLogService.OnEventV3(label, paramJson);
    }

    /// <summary>
    /// 获取 DeviceID，若获取不到，则返回空字符串。
    /// </summary>
    /// <returns></returns>
    public static string GetDid()
    {
        return LGSDKCore.AppLogService.GetDid();
    }

    /// <summary>
    /// 获取 UDID，若获取不到，则返回空字符串。
    /// <para>Android 兼容版本 4.0.1.6 或更高</para>
    /// </summary>
    /// <returns></returns>
    public static string GetUdid()
    {
        return LGSDKCore.AppLogService.GetUdid();
    }

    /// <summary>
    /// 获取 InstallID，若获取不到，则返回空字符串。
    /// </summary>
    /// <returns></returns>
    public static string GetIid()
    {
        return LGSDKCore.AppLogService.GetIid();
    }

    /// <summary>
    /// 获取 Session ID，若获取不到，则返回空字符串。
    /// </summary>
    /// <returns></returns>
    public static string GetSsid()
    {
        return LGSDKCore.AppLogService.GetSsid();
    }

    /// <summary>
    /// 获取 User ID，若获取不到，则返回空字符串。
    /// </summary>
    /// <returns></returns>
    public static string GetUserUniqueID()
    {
        return LGSDKCore.AppLogService.GetUserUniqueID();
    }

    // 备用的设备标识符，会自动生成，不会改变。
    public static string GetClientUdid()
    {
        return LGSDKCore.AppLogService.GetClientUdid();
    }
    // Android 平台独有, iOS 平台返回为空, 获取 OpenUdid，用于与老版 appLog SDK 兼容，一般 get 不到或和 getUdid 相同
    public static string GetOpenUdid()
    {
        return LGSDKCore.AppLogService.GetOpenUdid();
    }
    /// <summary>
    /// 设置通用参数,移除存在的通用参数。
    /// </summary>
    /// <param name="key">参数的 key</param>
    /// <param name="value">参数的 value</param>
    public static void SetCommonHeader(string key, string value)
    {
        if (key != null && value != null)
        {
            LGSDKCore.AppLogService.SetCommonHeader(key, value);
        }
    }
    /// <summary>
    /// 移除通用参数
    /// </summary>
    /// <param name="key">参数的 key</param>
    public static void RemoveCommonHeader(string key)
    {
        if (key != null)
        {
            LGSDKCore.AppLogService.RemoveCommonHeader(key);
        }
    }
    /// <summary>
    ///  设置渠道
    /// </summary>
    /// <param name="value"></param>
    public static void SetChannel(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetChannel(value);
        }
    }
    /// <summary>
    /// 设置游戏大区，如：cn/global 等
    /// </summary>
    /// <param name="value"></param>
    public static void SetZoneID(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetZoneID(value);
        }
    }
    /// <summary>
    /// 当前登录账号所在游戏服 ID
    /// </summary>
    /// <param name="value"></param>
    public static void SetServerID(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetServerID(value);
        }
    }
    /// <summary>
    /// 游戏账户系统标识符 openId，不同账户系统的标识不同
    /// </summary>
    /// <param name="value"></param>
    public static void SetSdkOpenId(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetSdkOpenId(value);
        }
    }
    /// <summary>
    /// 例如苹果游戏中心，facebook，google，厂商自有账户系统等
    /// </summary>
    /// <param name="value"></param>
    public static void SetUserType(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetUserType(value);
        }
    }
    /// <summary>
    /// 当前登录角色 ID
    /// </summary>
    /// <param name="value"></param>
    public static void SetRoleID(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetRoleID(value);
        }
    }
    /// <summary>
    /// 当前角色等级
    /// </summary>
    /// <param name="value"></param>
    public static void SetUserLevel(string value)
    {
        if (value != null)
        {
            LGSDKCore.AppLogService.SetUserLevel(value);
        }
    }

    //自定义 apm
    public static void AddApmTags(string key, string value)
    {
        if (key != null && value != null)
        {
            LGSDKDevKit.AddApmTags(key, value);
        }
    }

    #endregion 埋点统计


    /// <summary>
    /// 获取 Unity 与当前模块相关的类实例
    /// </summary>
    /// <typeparam name="T">T</typeparam>
    /// <param name="type">类型</param>
    /// <returns></returns>
    private static T GetModule<T>(SDKModule type)
    {
        // A missing module gives default(T), which is null for reference types. A stored module
        // that is not a T makes the cast throw InvalidCastException.
        return (T)GetModule(type);
    }

    /// <summary>
    /// 获取 Unity 与当前模块相关的类实例
    /// </summary>
    /// <param name="type">类型</param>
    /// <returns></returns>
    private static IMelravanSDKListener GetModule(SDKModule type)
    {
        // Without an instance or a registered module, the lookup returns null, which the ad
        // helpers treat as unavailable.
        if (_instance != null)
        {
            if (_instance.modules.TryGetValue(type, out var module))
                return module;
            return null;
        }

        return null;
    }

    /// <summary>
    /// Reads the Android field and gives "" when no instance exists.
    /// </summary>
    public static string RewardGroupId => _instance == null ? "" : _instance.RewardGroupId_Android;

    public static string FullScreenGroupId => _instance == null ? "" : _instance.FullScreenGroupId_Android;

    #region 实名&防沉迷

    public static void RealNameVerified(Action<bool, object> callback)
    {
        // Starts the SDK's real-name flow, then installs this call's callbacks as the global
        // handlers, replacing those of any earlier call. The callback gets (false, error text) or
        // (true, isAdult).
        LGSDKDevKit.RealNameService.RealNameAuth();

        /// 实名认证失败错误码 和 错误信息
        /// Int,String Errno , ErrMsg
        LGAbsRealName.GlobalRealNameFailCallback = (Errno, ErrMsg) =>
        {
            string content = "RealNameVerified OnFail:" + Errno + ",errMsg:" + ErrMsg;
            Debug.Log(content);
            callback(false, content);
        };
        /// 实名认证成功-》1 是否为成年状态码
        LGAbsRealName.GlobalRealNameSuccessCallback = (isAdult) =>
        {
            Debug.Log("RealNameVerified onSuc isAdult:" + isAdult);
            callback(true, isAdult);
        };
    }

    public static void RealNameCheck(Action<bool, object, object> callback)
    {
        /// 防沉迷统计 
        LGSDKDevKit.RealNameService.CheckDeviceRealName(
            (isRealNameVerified,  isAdult)  =>
            {
                Debug.Log("get device Verified onSuc isRealNameVerified:" + isRealNameVerified + "---isAdult:" +
                          isAdult);
                // The first argument says whether the query itself worked. It is true with
                // (verified, adult), or false with (error code, message).
                callback(true, isRealNameVerified, isAdult);
            },
            (Errno, ErrMsg) =>
            {
                Debug.Log("get device Verified info OnFail:" + Errno + ",errMsg:" + ErrMsg);
                callback(false, Errno, ErrMsg);
            });
    }

    #endregion 实名&防沉迷



    #region 登录
        
    /// <summary>
    /// Static slots that every login, switch or bind request overwrites. The global handlers in
    /// Init read them, so only the latest request's callbacks are called.
    /// </summary>
    private static Action<LGUser, LGLoginInvokeMode> GlobalLoginSuccessCallback;

    private static  Action<int, string, LGLoginInvokeMode> GlobalLoginFailCallback;
        
    /// <summary>
    /// Last user reported by a login success, and null until the first one.
    /// </summary>
    private static LGUser lgUser = null;
    /// <summary>
    /// 登录账号
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public static void AccountLogin(Action<LGUser, LGLoginInvokeMode> successCallback , Action<int, string, LGLoginInvokeMode> failCallback)
    {
        GlobalLoginSuccessCallback = successCallback;
        GlobalLoginFailCallback =  failCallback;
        LGSDKAccount.AccountService.NormalLogin();
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public static void AccountSwitch(Action<LGUser, LGLoginInvokeMode> successCallback , Action<int, string, LGLoginInvokeMode> failCallback)
    {
        GlobalLoginSuccessCallback = successCallback;
        GlobalLoginFailCallback = failCallback;
        LGSDKAccount.AccountService.SwitchAccount();
    }

    /// <summary>
    /// 账号绑定
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public static void AccountBind(Action<LGUser, LGLoginInvokeMode> successCallback , Action<int, string, LGLoginInvokeMode> failCallback)
    {
        GlobalLoginSuccessCallback = successCallback;
        GlobalLoginFailCallback = failCallback;
        LGSDKAccount.AccountService.VisitorBindAccount();
    }

    public static bool IsVisitor()
    {
        return LGSDKAccount.AccountService.IsVisitor();
    }

    public static LGUser GetUser()
    {
        return lgUser;
    }
    #endregion 登录

    /// <summary> 操作系统 </summary>
    public static string OS { get; private set; }

    //--------广告相关---------
    public static string RewardVideoId { get; private set; }
    public static string InterstitialId { get; private set; }
    public static string SplashAdId { get; private set; }

    private void InitIds()
    {
        RewardVideoId = RewardGroupId_Android;
        // Ids are copied once in Awake, so later changes to the group id fields do not reach these
        // properties.
        InterstitialId = FullScreenGroupId_Android;
        OS = GetOS();
    }

    /// <summary> 获取操作系统</summary>
    private string GetOS()
    {
        // For example, "iPad Air" becomes "ipad air" and gives "android-pad". Every other model
        // gives "android".
        var dModel = SystemInfo.deviceModel.ToLower().Trim();
        string os = "android";
        if (dModel.StartsWith("ipad"))
        {
            os += "-pad";
        }
        return os;
    }
    
    public static bool IsRewardVideoAvailable()
    {
        // NoAdsTest makes reward videos always report as available.
        if (NoAdsTest)
        {
            return true;
        }

        AdsBase module = GetModule<AdsBase>(SDKModule.RewardVideo);
        if (module == null) return false;

        return module.IsAvailable();
    }

    public static void ShowRewardVideo(Action<bool, bool> callback)
    {
        if (NoAdsTest)
        {
            // Under NoAdsTest the callback fires at once with (true, false) and no ad is shown.
            // With no module it never fires.
            callback(true, false);
            return;
        }
        AdsBase module = GetModule<AdsBase>(SDKModule.RewardVideo);
        module?.ShowAd(callback);
    }

    public static bool IsShowFullScreenAdAvailable()
    {
        if (NoAdsTest)
        {
            // Under NoAdsTest, full-screen ads report as unavailable, unlike reward videos.
            return false;
        }
        AdsBase module = GetModule<AdsBase>(SDKModule.FullScreenAd);
        if (module == null) return false;

        return module.IsAvailable();
    }
    
    public static void ShowFullScreenAd(Action<bool> callback)
    {
        var module = GetModule<FullScreenAdManager>(SDKModule.FullScreenAd);
        // Adapts the module's two-flag callback to a one-flag callback, passing only the second
        // flag. NoAdsTest is not checked here, and with no module the callback never fires.
        module?.ShowAd((isRewarded, isJumpLink) =>
        {
            callback?.Invoke(isJumpLink);
        });
    }

    /// <summary>
    /// Static test switch read by the ad availability and reward-video helpers.
    /// </summary>
    static public bool NoAdsTest = false;
    public static void InAppRating()
    {
        // Only logs an error, and no rating flow runs.
        Debug.LogError("sdk InAppRating not implement on android platform");
        return;
    }

    /// <summary>
    /// 生成敏感词
    /// </summary>
    public static void VerifySensitiveWords(string sensitiveWords, Action<SensitiveWordsEnum> verifyResult)
    {
        LGSDKDevKit.DevKitBaseService.VerifySensitiveWords(sensitiveWords, verifyResult);
    }
    
    /// <summary>
    /// 生成敏感词
    /// </summary>
    public static SensitiveWordsEnum VerifySensitiveWords(string sensitiveWords)
    {
        var retEnum = SensitiveWordsEnum.UNKNOW;
        LGSDKDevKit.DevKitBaseService.VerifySensitiveWords(sensitiveWords, p =>
        {
            // retEnum is returned as it stands when the call comes back, so it is UNKNOW unless
            // the SDK ran the callback before returning.
            retEnum = p;
        });
        return retEnum;
    }
}
