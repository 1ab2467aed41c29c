/*
 * Drives the SDK wrapper through a test host: each test starts the host, advances the engine by
 * frames or by seconds, and checks callbacks, static flags and the lines the wrapper logs. Logged
 * counts stand as the record of what reached the SDK. Host.Start already issues ad requests, so
 * several tests take a baseline count first and compare against it. Login, init and account
 * callbacks arrive on a later engine step, not inside the call, so their asserts follow
 * Engine.Step(Host.Frame).
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    [Fact]
    public void StartInitialisesTheSdkThenEachAdModulePreloads()
    {
        var finished = 0;
        Action onFinished = () => finished++;
        // The event is static, so the handler is subscribed before Start to catch the init and
        // removed afterwards to keep it out of other tests.
        MelravanSdkUtils.OnSdkInitFinished += onFinished;
        Host.Start();
        MelravanSdkUtils.Initialize();
        Engine.Step(Host.Frame);
        MelravanSdkUtils.OnSdkInitFinished -= onFinished;
        Assert.Equal(1, finished);
        Assert.True(MelravanSdkUtils.IsSdkInitFinished);
        Assert.StartsWith("did-", MelravanSdkUtils.GetDid());
        // Each ad module requests once and reports one success with code 2000 during init; a count
        // of 1 rules out a duplicate preload.
        Assert.Equal(1, Logged("melravan_game_request {\"ad_type\":\"激励视频\",\"rit_id\":\"reward-unit-001\"}"));
        Assert.Equal(1, Logged("melravan_game_request {\"ad_type\":\"插屏视频\",\"rit_id\":\"fullscreen-unit-001\"}"));
        Assert.Equal(1, Logged("melravan_game_send {\"ad_type\":\"激励视频\",\"rit_id\":\"reward-unit-001\",\"ad_code\":\"2000\",\"result\":\"成功\"}"));
        Assert.Equal(1, Logged("melravan_game_send {\"ad_type\":\"插屏视频\",\"rit_id\":\"fullscreen-unit-001\",\"ad_code\":\"2000\",\"result\":\"成功\"}"));
    }

    [Fact]
    public void FullScreenAdMutesTheSoundWhileItShowsAndCallsBackOnce()
    {
        Host.Start();
        var audio = Find<AudioSource>();
        Assert.True(MelravanSdkUtils.IsShowFullScreenAdAvailable());
        var calls = new List<bool>();
        MelravanSdkUtils.ShowFullScreenAd(jump => calls.Add(jump));
        // Availability drops as soon as the show begins, before any frame runs.
        Assert.False(MelravanSdkUtils.IsShowFullScreenAdAvailable());
        Engine.Step(Host.Frame);
        // Sound stays off while the ad plays; Run(1.1f) outlasts it, so sound is back on and the
        // callback has fired exactly once with jump false.
        Assert.False(audio.enabled);
        Engine.Run(1.1f);
        Assert.True(audio.enabled);
        Assert.Equal(new[] { false }, calls);
        Assert.True(MelravanSdkUtils.IsShowFullScreenAdAvailable());
        // Two requests: the preload at start plus the reload after the ad closed.
        Assert.Equal(2, Logged("melravan_game_request {\"ad_type\":\"插屏视频\""));
    }

    [Fact]
    public void FullScreenAdWithNoAdCallsBackAtOnceAndAFailedLoadRetriesAfterThirtySeconds()
    {
        Host.Start();
        MelravanSdkUtils.Instance.FullScreenGroupId_Android = "";
        MelravanSdkUtils.ShowFullScreenAd(null);
        var calls = new List<bool>();
        MelravanSdkUtils.ShowFullScreenAd(jump => calls.Add(jump));
        // With no ad the callback runs synchronously with false.
        Assert.Equal(new[] { false }, calls);
        Engine.Step(Host.Frame);
        // The failure is reported with an empty rit_id and LGBaseAd.NoAdUnitId as the code.
        Assert.Equal(1, Logged("melravan_game_send {\"ad_type\":\"插屏视频\",\"rit_id\":\"\",\"ad_code\":\"" + LGBaseAd.NoAdUnitId + "\",\"result\":\"失败\"}"));
        var requests = Logged("melravan_game_request {\"ad_type\":\"插屏视频\"");
        // After 29 seconds the count is unchanged; only after passing 30 seconds does exactly one
        // retry request appear.
        Engine.Run(29);
        Assert.Equal(requests, Logged("melravan_game_request {\"ad_type\":\"插屏视频\""));
        Engine.Run(1.1f);
        Assert.Equal(requests + 1, Logged("melravan_game_request {\"ad_type\":\"插屏视频\""));
    }

    [Fact]
    public void RewardVideoShownToItsEndGivesTheReward()
    {
        Host.Start();
        Assert.True(MelravanSdkUtils.IsRewardVideoAvailable());
        (bool rewarded, bool jump)? result = null;
        MelravanSdkUtils.ShowRewardVideo((rewarded, jump) => result = (rewarded, jump));
        Engine.Run(1.1f);
        Assert.Equal((true, false), result);
        Assert.Equal(2, Logged("melravan_game_request {\"ad_type\":\"激励视频\""));

        // NoAdsTest grants the reward at once without showing anything and makes the full-screen
        // ad report unavailable.
        MelravanSdkUtils.NoAdsTest = true;
        result = null;
        MelravanSdkUtils.ShowRewardVideo((rewarded, jump) => result = (rewarded, jump));
        Assert.Equal((true, false), result);
        Assert.False(MelravanSdkUtils.IsShowFullScreenAdAvailable());
    }

    [Fact]
    public void ReportsGoToTheSdkAsJsonAndTheSettersAreReadBack()
    {
        Host.Start();
        // Baseline, since Start may already have sent events.
        var events = Logged("OnEventV3");
        MelravanSdkUtils.Report("level_start");
        MelravanSdkUtils.Report("");
        MelravanSdkUtilsReporterCommon.melravan_game_init(3, "一服", 1);
        MelravanSdkUtilsReporterCommon.melravan_game_request("原生");
        MelravanSdkUtilsReporterCommon.melravan_game_show_end_fullscreen("复活", "视频广告");
        Assert.Equal(1, Logged("OnEventV3 level_start {}"));
        // init adds initerror "0" and a default network value to its three arguments.
        Assert.Equal(1, Logged("OnEventV3 melravan_game_init {\"initid\":3,\"initname\":\"一服\",\"initresult\":1,\"initerror\":\"0\",\"network\":\"未知\"}"));
        Assert.Equal(0, Logged("原生"));
        // ad_position joins the second and first arguments with an underscore, ad_position_type is
        // the first, and rit_id comes from the full-screen unit.
        Assert.Equal(1, Logged("melravan_game_show_end {\"ad_type\":\"插屏视频\",\"ad_position\":\"视频广告_复活\",\"ad_position_type\":\"复活\",\"rit_id\":\"fullscreen-unit-001\",\"result\":\"成功\"}"));
        // Three events: level_start, init and show_end; the empty report and the request with an
        // unlisted ad type send nothing.
        Assert.Equal(events + 3, Logged("OnEventV3"));

        MelravanSdkUtils.SetUserUniqueID("player-1");
        Assert.Equal("player-1", MelravanSdkUtils.GetUserUniqueID());
        Assert.Equal("", MelravanSdkUtils.GetUdid());
        // An unknown AB key returns the given default.
        Assert.Equal("fallback", MelravanSdkUtils.GetAbConfig("speed", "fallback"));
        MelravanSdkUtils.SetCommonHeader("build", "42");
        MelravanSdkUtils.SetChannel("store");
        MelravanSdkUtils.OnEventV3("with_header", "{}");
        // Common headers and the channel are appended to every event; removing one header drops
        // only that entry.
        Assert.Equal(1, Logged("with_header {} header: build=42,channel=store"));
        MelravanSdkUtils.RemoveCommonHeader("build");
        MelravanSdkUtils.OnEventV3("without_build", "{}");
        Assert.Equal(1, Logged("without_build {} header: channel=store"));
    }

    [Fact]
    public void LoginIsAsAVisitorWhoCannotBind()
    {
        Host.Start();
        LGUser user = null;
        MelravanSdkUtils.AccountLogin((u, mode) => user = u, (code, msg, mode) => { });
        // The success callback has not run yet; it waits for the next frame.
        Assert.Null(user);
        Engine.Step(Host.Frame);
        Assert.NotNull(user);
        Assert.Same(user, MelravanSdkUtils.GetUser());
        Assert.True(MelravanSdkUtils.IsVisitor());

        LGUser switched = null;
        MelravanSdkUtils.AccountSwitch((u, mode) => switched = u, (code, msg, mode) => { });
        Engine.Step(Host.Frame);
        // A switch yields a new user object, which GetUser then returns.
        Assert.NotSame(user, switched);
        Assert.Same(switched, MelravanSdkUtils.GetUser());

        var failed = 0;
        MelravanSdkUtils.AccountBind((u, mode) => { }, (code, msg, mode) => failed = code);
        Engine.Step(Host.Frame);
        // Binding a visitor fails with a nonzero code.
        Assert.NotEqual(0, failed);
    }

    [Fact]
    public void RealNameFailsAndTheAntiAddictionLimitQuitsTheGame()
    {
        Host.Start();
        (bool ok, object info)? verified = null;
        MelravanSdkUtils.RealNameVerified((ok, info) => verified = (ok, info));
        (bool ok, object realName, object adult)? checkedName = null;
        MelravanSdkUtils.RealNameCheck((ok, realName, adult) => checkedName = (ok, realName, adult));
        Engine.Step(Host.Frame);
        Assert.False(verified.Value.ok);
        // The check succeeds but reports the player as neither real-named nor adult.
        Assert.Equal((true, (object)false, (object)false), checkedName.Value);

        var codes = new List<int>();
        Action<int, bool, string> onLimit = (code, popup, tip) => codes.Add(code);
        MelravanSdkUtils.OnSdkAntiAddiction += onLimit;
        LGAbsRealName.GlobalAntiAddictionCallback(new LGAntiAddictionResult { CanPlayTime = 30 });
        Engine.Step(Host.Frame);
        LGAbsRealName.GlobalAntiAddictionCallback(new LGAntiAddictionResult { CanPlayTime = 0 });
        Engine.Step(Host.Frame);
        MelravanSdkUtils.OnSdkAntiAddiction -= onLimit;
        // Remaining time 30 maps to code 5 and time 0 maps to code 1, and the zero case also asks
        // the engine to quit.
        Assert.Equal(new[] { 5, 1 }, codes);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SensitiveWordsAreUnknownInBothForms()
    {
        Host.Start();
        SensitiveWordsEnum? result = null;
        MelravanSdkUtils.VerifySensitiveWords("昵称", r => result = r);
        Engine.Step(Host.Frame);
        // Both the callback form and the direct-return form give UNKNOW.
        Assert.Equal(SensitiveWordsEnum.UNKNOW, result);
        Assert.Equal(SensitiveWordsEnum.UNKNOW, MelravanSdkUtils.VerifySensitiveWords("昵称"));
    }
}
