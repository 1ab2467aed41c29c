// Stand-in for the LG SDK (ByteDance.Union), not the SDK itself: a plain local version of its ad, analytics,
// login, real-name and developer-kit services. Every answer comes on a later frame through the engine's main
// loop, as the real SDK answers asynchronously. Nothing is sent anywhere: events are logged, values are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary> Runs an action on the main loop after a delay in seconds. </summary>
    public static class UnitThreadUtil
    {
        public static void QueueOnMainThread(Action action, float time = 0)
        {
            Engine.Post(action, time);
        }
    }

    /// <summary> Runs a task on the main loop's next frame. </summary>
    public static class UnityDispatcher
    {
        public static void PostTask(Action task)
        {
            Engine.Post(task, 0);
        }
    }

    public class LGInitSuccessInfo
    {
        public string DeviceID;
        public string InstallID;
        public string SsID;
        public string UserUniqueID;
    }

    public static class LGSDKCore
    {
        public static readonly LGAppLogService AppLogService = new LGAppLogService();

        /// <summary> Succeeds with made-up device ids. </summary>
        public static void Init(Action<LGInitSuccessInfo> success, Action<int, string> fail)
        {
            UnityDispatcher.PostTask(() =>
            {
                var device = Guid.NewGuid().ToString("N").Substring(0, 16);
                AppLogService.ids["did"] = "did-" + device;
                AppLogService.ids["iid"] = "iid-" + device;
                AppLogService.ids["ssid"] = "ssid-" + Guid.NewGuid().ToString("N").Substring(0, 16);
                AppLogService.ids["client_udid"] = "cudid-" + device;
                success(new LGInitSuccessInfo
                {
                    DeviceID = AppLogService.GetDid(),
                    InstallID = AppLogService.GetIid(),
                    SsID = AppLogService.GetSsid(),
                    UserUniqueID = AppLogService.GetUserUniqueID(),
                });
            });
        }
    }

    /// <summary> Analytics: setters keep their values, getters read them back or "", each event is logged. </summary>
    public class LGAppLogService
    {
        internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        readonly Dictionary<string, object> header = new Dictionary<string, object>();

        string Get(string key)
        {
            return ids.TryGetValue(key, out var value) ? value : "";
        }

        public void Android_Flush()
        {
            Debug.Log("LGSDK Flush");
        }

        public void OnEventV3(string label, string paramJson)
        {
            var headers = string.Join(",", header.Select(h => h.Key + "=" + h.Value));
            Debug.Log("LGSDK OnEventV3 " + label + " " + paramJson + (headers.Length > 0 ? " header: " + headers : ""));
        }

        /// <summary> There is no remote configuration. </summary>
        public string GetAbConfig(string key, string defaultValue)
        {
            return defaultValue;
        }

        public void SetUserUniqueID(string id)
        {
            ids["user_unique_id"] = id;
        }

        public void SetHeaderInfo(Dictionary<string, object> custom)
        {
            foreach (var entry in custom)
            {
                header[entry.Key] = entry.Value;
            }
        }

        public void SetCommonHeader(string key, string value)
        {
            header[key] = value;
        }

        public void RemoveCommonHeader(string key)
        {
            header.Remove(key);
        }

        public void SetChannel(string value) => header["channel"] = value;
        public void SetZoneID(string value) => header["zone_id"] = value;
        public void SetServerID(string value) => header["server_id"] = value;
        public void SetSdkOpenId(string value) => header["sdk_open_id"] = value;
        public void SetUserType(string value) => header["user_type"] = value;
        public void SetRoleID(string value) => header["role_id"] = value;
        public void SetUserLevel(string value) => header["user_level"] = value;

        public string GetDid() => Get("did");
        public string GetUdid() => Get("udid");
        public string GetIid() => Get("iid");
        public string GetSsid() => Get("ssid");
        public string GetUserUniqueID() => Get("user_unique_id");
        public string GetClientUdid() => Get("client_udid");
        public string GetOpenUdid() => Get("open_udid");
    }

    public enum LGLoginInvokeMode
    {
        NormalLogin,
        SwitchAccount,
        VisitorBindAccount,
    }

    public class LGUser
    {
        public string OpenID;
    }

    public static class LGAbsAccount
    {
        public static Action<LGUser, LGLoginInvokeMode> GlobalLoginSuccessCallback;
        public static Action<int, string, LGLoginInvokeMode> GlobalLoginFailCallback;
    }

    public static class LGSDKAccount
    {
        public static readonly LGAccountService AccountService = new LGAccountService();
    }

    /// <summary> Logs in as a visitor; there is no other account to bind a visitor to. </summary>
    public class LGAccountService
    {
        LGUser user;

        public void NormalLogin()
        {
            Login(LGLoginInvokeMode.NormalLogin);
        }

        public void SwitchAccount()
        {
            Login(LGLoginInvokeMode.SwitchAccount);
        }

        public void VisitorBindAccount()
        {
            UnityDispatcher.PostTask(() => LGAbsAccount.GlobalLoginFailCallback?.Invoke(-1, "no account can be bound here", LGLoginInvokeMode.VisitorBindAccount));
        }

        public bool IsVisitor()
        {
            return user != null;
        }

        void Login(LGLoginInvokeMode mode)
        {
            UnityDispatcher.PostTask(() =>
            {
                user = new LGUser { OpenID = "visitor-" + Guid.NewGuid().ToString("N").Substring(0, 12) };
                LGAbsAccount.GlobalLoginSuccessCallback?.Invoke(user, mode);
            });
        }
    }

    public class LGAntiAddictionResult
    {
        public bool AutoPopup;
        public int CanPlayTime;
    }

    public static class LGAbsRealName
    {
        public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;
        public static Action<int, string> GlobalRealNameFailCallback;
        public static Action<bool> GlobalRealNameSuccessCallback;
    }

    /// <summary> The device is not real-name verified, and real-name auth fails: the limit stays in force. </summary>
    public class LGRealNameService
    {
        public void RealNameAuth()
        {
            UnityDispatcher.PostTask(() => LGAbsRealName.GlobalRealNameFailCallback?.Invoke(-1, "real-name auth is not available"));
        }

        public void CheckDeviceRealName(Action<bool, bool> success, Action<int, string> fail)
        {
            UnityDispatcher.PostTask(() => success(false, false));
        }
    }

    public enum SensitiveWordsEnum
    {
        UNKNOW,
    }

    public class LGDevKitBaseService
    {
        Action<string> deepLink;

        public void Android_RegisterDeepLinkInnerCallBack(Action<string> callback)
        {
            deepLink = callback;
        }

        /// <summary> There is no word list here, so every text is UNKNOW. </summary>
        public void VerifySensitiveWords(string words, Action<SensitiveWordsEnum> result)
        {
            UnityDispatcher.PostTask(() => result(SensitiveWordsEnum.UNKNOW));
        }
    }

    public static class LGSDKDevKit
    {
        public static readonly LGDevKitBaseService DevKitBaseService = new LGDevKitBaseService();
        public static readonly LGRealNameService RealNameService = new LGRealNameService();

        public static void AddApmTags(string key, string value)
        {
            Debug.Log("LGSDK ApmTag " + key + "=" + value);
        }
    }
}
