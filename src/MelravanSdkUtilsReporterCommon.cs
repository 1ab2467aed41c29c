/*
 * Builds JSON text for game analytics events and passes each one, with its event name, to
 * MelravanSdkUtils.Report; the component part switches an AudioSource from the
 * MelravanSdkUtils.enableAudio event. Each static method concatenates its arguments into one flat
 * object, writing numbers bare and strings inside quotes, with EscapeJson applied only to username
 * and guildname. The ad methods report only for the two ad types 激励视频 and 插屏视频, take rit_id from
 * RewardGroupId or FullScreenGroupId to match, and return without reporting for any other type.
 * The _reward and _fullscreen wrappers only fix ad_type and forward their arguments. The static
 * methods need no instance, but the audio handler runs only between a component's Start and
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// MelravanSdk 通用型统计
/// </summary>
public class MelravanSdkUtilsReporterCommon : MonoBehaviour
{
    private static MelravanSdkUtilsReporterCommon _instance;
    /// <summary>
    /// AudioSource switched by Controller_enableAudio; it may be left unassigned, and then the
    /// event changes nothing.
    /// </summary>
    public AudioSource AudioControler;

    /// <summary>
    /// Escapes backslashes and quotes, so a player's or guild's name stays one JSON string.
    /// </summary>
    private static string EscapeJson(string value)
    {
        // With ?. a null input returns null, and null concatenated into the payload becomes an
        // empty string, giving "username":"". Backslashes are doubled before quotes are escaped so
        // the backslash added for a quote isn't doubled again; e.g. a"b becomes a\"b.
        return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }


    #region 简单的静态方法

    #region 游戏周期围绕方法

    /// <summary>
    /// 游戏初始化
    /// </summary>
    /// <param name="initid">渠道服ID</param>
    /// <param name="initname">渠道服名称</param>
    /// <param name="initresult">登陆渠道服执行结果</param>
    /// <param name="network">渠道服当前网络</param>
    /// <param name="initerror">渠道服登陆错误值</param>
    public static void melravan_game_init(
        int initid,
        string initname,
        int initresult,
        string network = "未知",
        string initerror = "0")
    {
        // The key order here is the order in the JSON; e.g. initid 3, initname x, initresult 1
        // with defaults gives
        // {"initid":3,"initname":"x","initresult":1,"initerror":"0","network":"未知"}. initerror is
        // a quoted string even though its default looks numeric.
        string paraString = "{" +
            "\"initid\":" + initid + "," +
            "\"initname\":" + "\"" + initname + "\"" + "," +
            "\"initresult\":" + initresult + "," +
            "\"initerror\":" + "\"" + initerror + "\"" + "," +
            "\"network\":" + "\"" + network + "\"" +
            "}";

        // Every report goes through MelravanSdkUtils.Report with the event name as the first
        // argument; the name must match the key the SDK side expects.
        MelravanSdkUtils.Report("melravan_game_init", paraString);
    }

    /// <summary>
    /// 玩家登陆
    /// </summary>
    /// <param name="username">登陆页面用户名</param>
    /// <param name="logintype">登陆登出方式</param>
    /// <param name="joinguild">是否加入公会 0 无 1 加入</param>
    /// <param name="guildid">公会ID</param>
    public static void melravan_game_login(
            string username = "",
            string logintype = "静默登陆",
            int joinguild = 0,
            string guildid = ""
        )
    {
        // Only username goes through EscapeJson; logintype and guildid are inserted as given.
        // joinguild is a bare number, 0 or 1 per the parameter doc.
        string paraString = "{" +
            "\"username\":" + "\"" + EscapeJson(username) + "\"" + "," +
            "\"logintype\":" + "\"" + logintype + "\"" + "," +
            "\"joinguild\":" + joinguild + "," +
            "\"guildid\":" + "\"" + guildid + "\"" +
            "}";

        MelravanSdkUtils.Report("melravan_game_login", paraString);
    }

    /// <summary>
    /// 玩家登出
    /// </summary>
    /// <param name="username">登陆页面用户名</param>
    /// <param name="onlinetime">在线时长，单唯精确到秒</param>
    /// <param name="joinguild">是否加入公会 0 无 1 加入</param>
    /// <param name="guildid">公会ID</param>
    public static void melravan_game_logout(
        string username = "",
        int joinguild = 0,
        string guildid = "",
        long onlinetime = 0
    )
    {
        // Same fields as the login event, with onlinetime, a long in seconds written bare, in
        // place of logintype. onlinetime is the last parameter but the second field in the JSON.
        string paraString = "{" +
            "\"username\":" + "\"" + EscapeJson(username) + "\"" + "," +
            "\"onlinetime\":" + onlinetime + "," +
            "\"joinguild\":" + joinguild + "," +
            "\"guildid\":" + "\"" + guildid + "\"" +
            "}";

        MelravanSdkUtils.Report("melravan_game_logout", paraString);
    }

    /// <summary>
    /// 新手push
    /// </summary>
    /// <param name="guideid">当前步骤id</param>
    /// <param name="guidedesc">新手步骤的名称</param>
    public static void melravan_game_guide(
        int guideid,
        string guidedesc)
    {
        // Two-field payload; e.g. guideid 5 and guidedesc 开始 give {"guideid":5,"guidedesc":"开始"}.
        string paraString = "{" +
            "\"guideid\":" + guideid + "," +
            "\"guidedesc\":" + "\"" + guidedesc + "\"" +
            "}";

        MelravanSdkUtils.Report("melravan_game_guide", paraString);
    }

    /// <summary>
    /// 角色升级
    /// </summary>
    /// <param name="aflevel">当前玩家等级</param>
    /// <param name="beflevel">上一次的玩家等级</param>
    /// <param name="costtime">升级花费的分钟数</param>
    public static void melravan_game_levelup(
        int aflevel,
        int beflevel,
        int costtime = 0)
    {
        // All three values are bare ints and costtime defaults to 0; the trailing + "" adds
        // nothing, so the object closes right after the number.
        string paraString = "{" +
            "\"aflevel\":" + aflevel + "," +
            "\"beflevel\":" + beflevel + "," +
            "\"costtime\":" + costtime + "" +
            "}";

        MelravanSdkUtils.Report("melravan_game_levelup", paraString);
    }

    /// <summary>
    /// 货币流动
    /// </summary>
    /// <param name="moneytype">游戏内部定义的货币的编号</param>
    /// <param name="moneyid">货币的ID</param>
    /// <param name="moneyname">货币名称</param>
    /// <param name="addorreduce">1增加 2减少</param>
    /// <param name="mchange">变动数量</param>
    /// <param name="moneyleft">剩余数量</param>
    /// <param name="reason">大原因</param>
    /// <param name="subreason">小原因</param>
    public static void melravan_game_moneyflow(
        int moneytype,
        int addorreduce,
        int mchange,
        int moneyleft,
        string reason,
        int moneyid = 0,
        string moneyname = "货币名",
        string subreason = "原因")
    {
        // moneyid, moneyname and subreason are optional parameters but always written; omitted,
        // moneyid is 0 and the two texts carry their default placeholders. addorreduce stays
        // numeric, 1 for gain and 2 for loss per the parameter doc.
        string paraString = "{" +
            "\"moneytype\":" + moneytype + "," +
            "\"moneyid\":" + moneyid + ","+
            "\"moneyname\":" + "\"" + moneyname + "\"" + "," +
            "\"addorreduce\":" + addorreduce + "," +
            "\"mchange\":" + mchange + "," +
            "\"moneyleft\":" + moneyleft + "," +
            "\"reason\":" + "\"" + reason + "\"" + "," +
            "\"subreason\":" + "\"" + subreason + "\"" +
            "}";
        MelravanSdkUtils.Report("melravan_game_moneyflow", paraString);
    }

    /// <summary>
    /// 物品流动
    /// </summary>
    /// <param name="itemtype">请参考游戏内部物品类型的定义</param>
    /// <param name="itemid">物品ID</param>
    /// <param name="itemname">物品名称</param>
    /// <param name="addorreduce">1增加1减少</param>
    /// <param name="ichange">改变数量</param>
    /// <param name="itemleft">剩余的数量</param>
    /// <param name="reason">原因</param>
    /// <param name="subreason">次级原因</param>
    /// <param name="moneytype">游戏内部定义的该物品消费或得到的虚拟币种类 0不涉及</param>
    /// <param name="mchange">虚拟货币变化数量 0不涉及</param>
    /// <param name="isbind">是否绑定物品 1绑定 0不绑定</param>
    public static void melravan_game_itemflow(
        int itemtype,
        int itemid,
        string itemname,
        int addorreduce,
        int ichange,
        int itemleft,
        string reason,
        string subreason = "原因",
        int moneytype = 0,
        int mchange = 0,
        int isbind = 0
    )
    {
        // All eleven fields are written on every call; moneytype and mchange default to 0, which
        // the parameter doc treats as no currency involved.
        string paraString = "{" +
            "\"itemtype\":" + itemtype + "," +
            "\"itemid\":" + itemid + "," +
            "\"itemname\":" + "\"" + itemname + "\"" + "," +
            "\"addorreduce\":" + addorreduce + "," +
            "\"ichange\":" + ichange + "," +
            "\"itemleft\":" + itemleft + "," +
            "\"reason\":" + "\"" + reason + "\"" + "," +
            "\"subreason\":" + "\"" + subreason + "\"" + "," +
            "\"moneytype\":" + moneytype + "," +
            "\"mchange\":" + mchange + "," +
            "\"isbind\":" + isbind + "" +
            "}";

        MelravanSdkUtils.Report("melravan_game_itemflow", paraString);
    }

    #endregion

    #region 广告功能模块围绕方法

    /// <summary>
    /// 广告请求
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    public static void melravan_game_request(string ad_type = "")
    {
        // The match is exact: only 激励视频 and 插屏视频 produce a report, so the default empty string or
        // another type such as 封面 or 原生 sends nothing.
        if (ad_type == "激励视频")
        {
            // rit_id is read from MelravanSdkUtils at call time, so it reflects whatever reward
            // group id is set when the event fires.
            string paraString = "{" +
           "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
           "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" +
           "}";
            MelravanSdkUtils.Report("melravan_game_request", paraString);
        }
        else if (ad_type == "插屏视频")
        {
            // Same payload as the reward branch, but rit_id comes from FullScreenGroupId.
            string paraString = "{" +
           "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
           "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" +
           "}";
            MelravanSdkUtils.Report("melravan_game_request", paraString);
        }
    }

    /// <summary>
    /// 广告发送
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    /// <param name="ad_code">状态码：2000成功/2500失败</param>
    public static void melravan_game_send(string ad_type = "", string ad_code = "2000")
    {
        if (ad_type == "激励视频")
        {
            // Only the exact string "2000" counts as success; any other code, e.g. "2500", gives
            // result 失败, and the given ad_code is written in both cases.
            if (ad_code == "2000")
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"ad_code\":" + "\"" + ad_code + "\"" + "," +
                "\"result\":" + "\"" + "成功" + "\"" +
                "}";
                MelravanSdkUtils.Report("melravan_game_send", paraString);
            }
            else
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"ad_code\":" + "\"" + ad_code + "\"" + "," +
                "\"result\":" + "\"" + "失败" + "\"" +
                "}";
                MelravanSdkUtils.Report("melravan_game_send", paraString);
            }
        }
        else if (ad_type == "插屏视频")
        {
            // Same success rule as the reward branch, with rit_id from FullScreenGroupId.
            if (ad_code == "2000")
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" + "," +
                "\"ad_code\":" + "\"" + ad_code + "\"" + "," +
                "\"result\":" + "\"" + "成功" + "\"" +
                "}";
                MelravanSdkUtils.Report("melravan_game_send", paraString);
            }
            else
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" + "," +
                "\"ad_code\":" + "\"" + ad_code + "\"" + "," +
                "\"result\":" + "\"" + "失败" + "\"" +
                "}";
                MelravanSdkUtils.Report("melravan_game_send", paraString);
            }
        }
    }

    /// <summary>
    /// 广告按钮展示
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    /// <param name="ad_position">按钮详细描述：复活/宝箱等 </param>
    /// <param name="ad_position_type">【前缀】_按钮类型：视频广告/常规按钮</param>
    public static void melravan_game_button_show(string ad_type = "", string ad_position = "", string ad_position_type = "")
    {
        if (ad_type == "激励视频")
        {
            // The ad_position field is ad_position_type, an underscore, then ad_position, and the
            // ad_position_type field carries the bare ad_position; e.g. ad_position 复活 and
            // ad_position_type 视频广告 give "ad_position":"视频广告_复活","ad_position_type":"复活". With
            // both empty the field is just "_".
            string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position  + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" +
                "}";
            MelravanSdkUtils.Report("melravan_game_button_show", paraString);
        }
        else if (ad_type == "插屏视频")
        {
            // Same layout as the reward branch, with rit_id from FullScreenGroupId.
            string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," + 
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" +
                "}";
            MelravanSdkUtils.Report("melravan_game_button_show", paraString);

        }
    }

    /// <summary>
    /// 广告按钮点击(建议封面广告按钮设置为常规按钮)
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    /// <param name="ad_position">按钮详细描述：复活/宝箱等 </param>
    /// <param name="ad_position_type">【前缀】_按钮类型：视频广告/常规按钮</param>
    public static void melravan_game_button_click(string ad_type = "", string ad_position = "", string ad_position_type = "")
    {
        if (ad_type == "激励视频")
        {
            // Same composed ad_position and field layout as melravan_game_button_show, sent under
            // the click event name.
            string paraString = "{" +
                 "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                 "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                 "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," +
                 "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" +
                 "}";
            MelravanSdkUtils.Report("melravan_game_button_click", paraString);
        }
        else if (ad_type == "插屏视频")
        {
            string paraString = "{" +
                 "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                 "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                 "\"ad_position_type\":" + "\"" + ad_position + "\"" + "," +
                 "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" +
                 "}";

            MelravanSdkUtils.Report("melravan_game_button_click", paraString);
        }
    }

    /// <summary>
    /// 通知后台广告播放，
    /// 需要配合ohayoo_game_show_end用以判断广告播放成功与否
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    /// <param name="ad_position">按钮详细描述：复活/宝箱等 </param>
    /// <param name="ad_position_type">【前缀】_按钮类型：视频广告/常规按钮</param>
    /// <param name="rit_scene">广告来源场景</param>
    /// <param name="rit_scene_describe">广告来源场景描述</param>
    public static void melravan_game_show(
        string ad_type = "",
        string ad_position = "",
        string ad_position_type = "",
        string rit_scene = "0",
        string rit_scene_describe = "0")
    {
        if (ad_type == "激励视频")
        {
            // Writes the same first four fields as melravan_game_button_show, then rit_scene and
            // rit_scene_describe, both defaulting to the string "0".
            string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position + "\"" + "," +
                "\"ad_position_type\":" + "\"" + ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"rit_scene\":" + "\"" + rit_scene + "\"" + "," +
                "\"rit_scene_describe\":" + "\"" + rit_scene_describe + "\"" +
                "}";
            MelravanSdkUtils.Report("melravan_game_show", paraString);
        }
        else if (ad_type == "插屏视频")
        {
            string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" + "," +
                "\"rit_scene\":" + "\"" + rit_scene + "\"" + "," +
                "\"rit_scene_describe\":" + "\"" + rit_scene_describe + "\"" +
                "}";

            MelravanSdkUtils.Report("melravan_game_show", paraString);
        }
    }

    /// <summary>
    /// 广告播放结束通知
    /// </summary>
    /// <param name="ad_type">广告样式：封面/插屏/激励视频/原生</param>
    /// <param name="ad_position">按钮详细描述：复活/宝箱等 </param>
    /// <param name="ad_position_type">【前缀】_按钮类型：视频广告/常规按钮</param>
    /// <param name="isJump">是否点击回退了</param>
    /// <param name="isReward">是否成功获得奖励</param>
    public static void melravan_game_show_end(
        string ad_type = "",
        string ad_position = "",
        string ad_position_type = "",
        bool isJump = false,
        bool isReward = false)
    {
        if (ad_type == "激励视频")
        {
            // isJump is checked first, so a jump is reported as 跳转链接成功 even when isReward is also
            // true; isReward picks 成功 or 失败 only when there is no jump.
            if (isJump)
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" + ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"result\":" + "\"" + "跳转链接成功" + "\"" +
                "}";

                MelravanSdkUtils.Report("melravan_game_show_end", paraString);

            }
            else if (isReward)
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"result\":" + "\"" + "成功" + "\"" +
                "}";

                MelravanSdkUtils.Report("melravan_game_show_end", paraString);

            }
            else
            {
                // Reached when both flags are false, which is also what the defaults give.
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.RewardGroupId + "\"" + "," +
                "\"result\":" + "\"" + "失败" + "\"" +
                "}";

                MelravanSdkUtils.Report("melravan_game_show_end", paraString);

            }
        }
        else if (ad_type == "插屏视频")
        {
            // For this ad type isReward is never read: a non-jump ending is reported as 成功 and a
            // jump as 跳过.
            if (isJump)
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position + "\"" + "," +
                "\"ad_position_type\":" + "\"" +  ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" + "," +
                "\"result\":" + "\"" + "跳过" + "\"" +
                "}";

                MelravanSdkUtils.Report("melravan_game_show_end", paraString);
            }
            else
            {
                string paraString = "{" +
                "\"ad_type\":" + "\"" + ad_type + "\"" + "," +
                "\"ad_position\":" + "\"" + ad_position_type + "_" + ad_position  + "\"" + "," +
                "\"ad_position_type\":" + "\"" + ad_position + "\"" + "," +
                "\"rit_id\":" + "\"" + MelravanSdkUtils.FullScreenGroupId + "\"" + "," +
                "\"result\":" + "\"" + "成功" + "\"" +
                "}";

                MelravanSdkUtils.Report("melravan_game_show_end", paraString);
            }
        }
    }

    /// <summary>
    /// 广告按钮展示
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    public static void melravan_game_button_show_reward(string ad_position = "", string ad_position_type = "")
    {
        // Fixing ad_type to 激励视频 means every call reaches a reporting branch; the other arguments
        // are forwarded unchanged.
        melravan_game_button_show("激励视频", ad_position, ad_position_type);
    }

    /// <summary>
    /// 广告按钮展示
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    public static void melravan_game_button_show_fullscreen(string ad_position = "", string ad_position_type = "")
    {
        // Same as the reward wrapper, but selects the 插屏视频 branch and its FullScreenGroupId.
        melravan_game_button_show("插屏视频", ad_position, ad_position_type);

    }

    /// <summary>
    /// 广告按钮点击(建议封面广告按钮设置为常规按钮)
    /// </summary> 
    public static void melravan_game_button_click_reward(string ad_position = "", string ad_position_type = "")
    {
        // Forwards to melravan_game_button_click with the reward type, so the click is always
        // reported.
        melravan_game_button_click("激励视频", ad_position, ad_position_type);
    }

    /// <summary>
    /// 广告按钮点击
    /// </summary> 
    public static void melravan_game_button_click_fullscreen(string ad_position = "", string ad_position_type = "")
    {
        // Forwards with the 插屏视频 type, so rit_id comes from FullScreenGroupId.
        melravan_game_button_click("插屏视频", ad_position, ad_position_type);

    }

    /// <summary>
    /// 通知后台广告播放，
    /// 需要配合ohayoo_game_show_end用以判断广告播放成功与否
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    /// <param name="rit_scene">广告来源场景</param>
    /// <param name="rit_scene_describe">广告来源场景描述</param>
    public static void melravan_game_show_reward(
        string ad_position = "",
        string ad_position_type = "",
        string rit_scene = "0",
        string rit_scene_describe = "0"
        )
    {
        // The scene defaults of "0" match those of melravan_game_show, so omitting them gives the
        // same payload as calling it directly with the reward type.
        melravan_game_show("激励视频", ad_position, ad_position_type, rit_scene, rit_scene_describe);
    }

    /// <summary>
    /// 通知后台广告播放，
    /// 需要配合ohayoo_game_show_end用以判断广告播放成功与否
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    /// <param name="rit_scene">广告来源场景</param>
    /// <param name="rit_scene_describe">广告来源场景描述</param>
    public static void melravan_game_show_fullscreen(
        string ad_position = "",
        string ad_position_type = "",
        string rit_scene = "0",
        string rit_scene_describe = "0"
        )
    {
        // Same forwarding as the reward wrapper, with the 插屏视频 type.
        melravan_game_show("插屏视频", ad_position, ad_position_type, rit_scene, rit_scene_describe);
    }

    /// <summary>
    /// 广告播放结束通知
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    /// <param name="isJump">是否点击回退了</param>
    /// <param name="isReward">是否成功获得奖励</param>
    public static void melravan_game_show_end_reward(
        string ad_position = "",
        string ad_position_type = "",
        bool isJump = false,
        bool isReward = false)
    {
        // Both flags are forwarded; with isJump false, isReward decides between 成功 and 失败.
        melravan_game_show_end("激励视频", ad_position, ad_position_type, isJump, isReward);
    }

    /// <summary>
    /// 广告播放结束通知
    /// </summary>
    /// <param name="ad_position">广告详细描述。固定格式_视频类型_位置描述，采用英文下划线分割信息 </param>
    /// <param name="ad_position_type">按钮类型：视频广告/常规按钮</param>
    /// <param name="isJump">是否点击回退了</param>
    /// <param name="isReward">是否成功获得奖励</param>
    public static void melravan_game_show_end_fullscreen(
        string ad_position = "",
        string ad_position_type = "",
        bool isJump = false,
        bool isReward = false)
    {
        // Forwards both flags unchanged to melravan_game_show_end with the 插屏视频 type.
        melravan_game_show_end("插屏视频", ad_position, ad_position_type, isJump, isReward);
    }

    #endregion

    #region 任务与活动模块围绕方法

    /// <summary>
    /// 记录任务信息
    /// </summary>
    /// <param name="taskid">任务 id</param>
    /// <param name="taskname">任务名</param>
    /// <param name="taskresult">任务是否完成 1：开始 2：完成 3：失败</param>
    /// <param name="tasklevel">对应关卡的 id ，如果没有可不传</param>
    /// <param name="taskmaxchapter">对应章节 id ，如果没有可不传</param>
    /// <param name="tasktype">任务类型 分类:主线任务 / 支线任务/ 活动</param>
    /// <param name="taskdesc">任务描述 </param>
    public static void melravan_game_task(
        string taskid,
        string taskname,
        int taskresult,
        int tasklevel = 0,
        int taskmaxchapter = 0,
        string tasktype = "日常任务",
        string taskdesc = "任务描述")
    {
        // taskid is a quoted string, while taskresult (1 start, 2 done, 3 fail) and the level and
        // chapter ids are bare numbers; omitting tasklevel or taskmaxchapter sends 0.
        string paraString = "{" +
        "\"taskid\":" + "\"" + taskid + "\"" + "," +
        "\"taskname\":" + "\"" + taskname + "\"" + "," +
        "\"taskresult\":" + taskresult + "," +
        "\"tasklevel\":" + tasklevel + "," +
        "\"taskmaxchapter\":" + taskmaxchapter + "," +
        "\"tasktype\":" + "\"" + tasktype + "\"" + "," +
        "\"taskdesc\":" + "\"" + taskdesc + "\"" +
        "}";
        MelravanSdkUtils.Report("melravan_game_task", paraString);
    }

    /// <summary>
    /// 活动数据上报
    /// </summary>
    /// <param name="actid">活动ID</param>
    /// <param name="actname">活动名称</param>
    /// <param name="actresult">1开始活动2结束活动</param>
    /// <param name="activitytype">活动类型：限时活动/签到活动/礼包活动/轮盘抽奖等</param>
    /// <param name="actdesc">活动内容描述</param>
    /// <param name="actreward">活动得到的奖励-只有在actresult=2才上传且不为0，否则为0</param>
    /// <param name="starttime">开始时间(预留)</param>
    /// <param name="endtime">结束时间(预留)</param>
    public static void melravan_game_activity(
        string actid,
        string actname,
        int actresult,
        string activitytype = "日常活动",
        string actdesc = "活动描述",
        string actreward = "奖励内容",
        long starttime = 0,
        long endtime = 0)
    {
        // starttime and endtime are longs written bare and default to 0; every field is written on
        // each call, optional ones with their defaults.
        string paraString = "{" +
       "\"actid\":" + "\"" + actid + "\"" + "," +
       "\"actname\":" + "\"" + actname + "\"" + "," +
       "\"actresult\":" + actresult + "," +
       "\"activitytype\":" + "\"" + activitytype + "\"" + "," +
       "\"actdesc\":" + "\"" + actdesc + "\"" + "," +
       "\"actreward\":" + "\"" + actreward + "\"" + "," +
       "\"starttime\":" + starttime + "," +
       "\"endtime\":" + endtime + "" +
       "}";
        MelravanSdkUtils.Report("melravan_game_activity", paraString);
    }

    #endregion

    #region 功能解锁方法

    /// <summary>
    /// 功能解锁
    /// </summary>
    /// <param name="unlockid">功能解锁id</param>
    /// <param name="unlockname">功能解锁名称</param>
    /// <param name="unlocktype">功能解锁类型</param>
    public static void melravan_game_unlock(
        string unlockname,
        string unlockid = "0",
        string unlocktype = "无")
    {
        // All three fields are quoted strings, including unlockid, whose default is the text "0".
        string paraString = "{" +
     "\"unlockname\":" + "\"" + unlockname + "\"" + "," +
     "\"unlockid\":" + "\"" + unlockid + "\"" + "," +
     "\"unlocktype\":" + "\"" + unlocktype + "\"" +
     "}";
        MelravanSdkUtils.Report("melravan_game_unlock", paraString);
    }

    #endregion

    #region 游戏榜单方法

    /// <summary>
    /// 游戏排行榜
    /// </summary>
    /// <param name="ranktype">排行榜类型</param>
    /// <param name="rank">分享截图时的排名</param>
    /// <param name="point">截图时排行的分数</param>
    /// <param name="allpoint">排行指标值，等级升级过程可用等级*1000+经验值替代；活动分享可忽略</param>
    /// <param name="rankid">小游戏生成的排行榜 id，非必填，如有切换服，则填为服id</param>
    /// <param name="befrank">该次排行前的排名，可选 0(新排名)或其它随机排名范围内的值(后续标准化)</param>
    /// <param name="befpoint">该次排行前分数</param>
    public static void melravan_game_rank(
        string ranktype,
        int rank,
        int point,
        int allpoint,
        int rankid = 0,
        int befrank = 0,
        int befpoint = 0)
    {
        // Only ranktype is quoted; the other six values are ints written bare, so rankid defaults
        // to the number 0, not a string.
        string paraString = "{" +
         "\"ranktype\":" + "\"" + ranktype + "\"" + "," +
         "\"rank\":" + rank + "," +
         "\"point\":" + point + "," +
         "\"allpoint\":" + allpoint + "," +
         "\"rankid\":" + rankid + "," +
         "\"befrank\":" + befrank + "," +
         "\"befpoint\":" + befpoint + "" +
         "}";
        MelravanSdkUtils.Report("melravan_game_rank", paraString);
    }

    #endregion

    #region 公会方法

    /// <summary>
    /// 游戏公会
    /// </summary>
    /// <param name="guildid">公会id</param>
    /// <param name="guildname">公会名称</param>
    /// <param name="guildresult">公会操作：1创建公会2加入公会3加入好友公会4解散公会5离开公会</param>
    /// <param name="guildlevel">公会等级</param>
    /// <param name="guildrank">公会排名</param>
    /// <param name="membergrade">自己的公会职位</param>
    static public void melravan_game_guild(
        string guildid,
        string guildname,
        string membergrade,
        int guildresult,
        int guildlevel = 0,
        int guildrank = 0)
    {
        // guildname goes through EscapeJson; guildresult holds the operation code, 1 to 5 per the
        // parameter doc, as a bare number.
        string paraString = "{" +
         "\"guildid\":" + "\"" + guildid + "\"" + "," +
         "\"guildname\":" + "\"" + EscapeJson(guildname) + "\"" + "," +
         "\"membergrade\":" + "\"" + membergrade + "\"" + "," +
         "\"guildresult\":" + guildresult + "," +
         "\"guildlevel\":" + guildlevel + "," +
         "\"guildrank\":" + guildrank + "" +
         "}";
        MelravanSdkUtils.Report("melravan_game_guild", paraString);

    }

    #endregion

    #region 社交方法

    /// <summary>
    /// 游戏社交
    /// </summary>
    /// <param name="snstype">社交类型:1用户个人主页/2用户访问/3访问列表-访问/4游戏动态相关/5游戏动态相关/6社交消息</param>
    /// <param name="recnum">发送方式：1点赞/2下载/3浏览/4偷取/5解锁/6大转盘/7刮刮卡/8创建小队</param>
    /// <param name="count">资源数量</param>
    /// <param name="snssubtype">社交内部子类型，会传入：个人主页/访问列表/朋友圈/好友列表/陌生人</param>
    static public void melravan_game_sns(
        string snstype,
        int recnum,
        int count,
        string snssubtype = "")
    {
        // snstype is quoted as a string although its documented values are numbers; recnum and
        // count are bare ints.
        string paraString = "{" +
        "\"snstype\":" + "\"" + snstype + "\"" + "," +
        "\"recnum\":" + recnum + "," +
        "\"count\":" + count + "," +
        "\"snssubtype\":" + "\"" + snssubtype + "\"" +
        "}";
        MelravanSdkUtils.Report("melravan_game_sns", paraString);
    }

    #endregion

    #region 埋点方法

    /// <summary>
    /// 用户分享
    /// </summary>
    /// <param name="sharetype">分享类型:分享方式:1转发分享/2群分享/3朋友圈分享</param>
    /// <param name="sharefocus">分享重点:1分享海报/2全内容分享/3任务分享/4宝箱分享/5锦鲤分享/6裂变邀请/7提现力度/8邀请活动/9邀请礼包/10雪球活动/11生日豪礼/12其他</param>
    /// <param name="shareresult">分享结果:1发起分享/2分享成功/3分享超时/4分享取消/5玩家进入分享</param>
    /// <param name="shareidentify">分享标识:分享标识(当前分享内容识别,填入多个值,用英文竖线区分)</param>
    /// <param name="shareid">邀请人ID,零时使用（分享type 为 2 和 3 时，生成分享 id，发起人传）</param>
    static public void melravan_game_share(
        string sharetype,
        string sharefocus,
        int shareresult,
        string shareidentify,
        string shareid = ""
        )
    {
        // shareresult is the only numeric field; shareidentify is quoted as given, so several
        // values joined with | stay one string.
        string paraString = "{" +
        "\"sharetype\":" + "\"" + sharetype + "\"" + "," +
        "\"sharefocus\":" + "\"" + sharefocus + "\"" + "," +
        "\"shareresult\":" + shareresult + "," +
        "\"shareidentify\":" + "\"" + shareidentify + "\"" + "," +
        "\"shareid\":" + "\"" + shareid + "\"" +
        "}";
        MelravanSdkUtils.Report("melravan_game_share", paraString);

    }

    /// <summary>
    /// 游戏按钮点击
    /// </summary>
    /// <param name="buttonname">按钮名称</param>
    /// <param name="buttonresult">这个值等于 1有看广告行为/2有分享行为</param>
    /// <param name="buttontype">空，对于按钮类型的定义，我们具体会执行哪些计算；</param>
    /// <param name="buttonid">扩展字段，可选预留</param>
    static public void melravan_game_buttonclick(
        string buttonname,
        int buttonresult,
        string buttontype = "",
        string buttonid = "")
    {
        // buttonresult is a bare int; buttontype and buttonid default to empty strings and are
        // still written, as "".
        string paraString = "{" +
        "\"buttonname\":" + "\"" + buttonname + "\"" + "," +
        "\"buttonresult\":" + buttonresult + "," +
        "\"buttontype\":" + "\"" + buttontype + "\"" + "," +
        "\"buttonid\":" + "\"" + buttonid + "\"" + "" +
        "}";
        MelravanSdkUtils.Report("melravan_game_buttonclick", paraString);
    }

    /// <summary>
    /// 游戏地图
    /// </summary>
    /// <param name="battletype">战斗类型</param>
    /// <param name="mapchapter">大关卡</param>
    /// <param name="mapid">小关卡</param>
    /// <param name="submapid">扫荡可使用，可传1_2</param>
    /// <param name="battleresult">关卡结果</param>
    /// <param name="passed">战斗中关卡进度消耗的百分比</param>
    /// <param name="costtime">战斗时间</param>
    /// <param name="star">星级</param>
    /// <param name="deathtimes">死亡次数</param>
    static public void melravan_game_battlemap(
        string battletype,
        int mapchapter,
        int mapid,
        int battleresult,
        string submapid = "0",
        int passed = 0,
        int costtime = 0,
        int star = 0,
        int deathtimes = 0)
    {
        // submapid stays a quoted string so a value like 1_2 can be sent; the level, result and
        // count fields are bare ints, each optional one defaulting to 0.
        string paraString = "{" +
        "\"battletype\":" + "\"" + battletype + "\"" + "," +
        "\"mapchapter\":" + mapchapter + "," +
        "\"mapid\":" + mapid + "," +
        "\"submapid\":" + "\"" + submapid + "\"" + "," +
        "\"battleresult\":" + battleresult + "," +
        "\"passed\":" + passed + "," +
        "\"costtime\":" + costtime + "," +
        "\"star\":" + star + "," +
        "\"deathtimes\":" + deathtimes + "" +
        "}";
        MelravanSdkUtils.Report("melravan_game_battlemap", paraString);
    }

    #endregion
    #endregion

    #region 音量系统
    /// <summary>
    /// Stores this component in the static _instance; with several components, the last one to run
    /// Awake is kept.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        // The handler is subscribed in Start and removed in OnDestroy, so a destroyed object is
        // not called again.
        MelravanSdkUtils.enableAudio += Controller_enableAudio;
    }

    private void OnDestroy()
    {
        MelravanSdkUtils.enableAudio -= Controller_enableAudio;
    }
    /// <summary>
    /// Called through MelravanSdkUtils.enableAudio; setting AudioSource.enabled to false stops
    /// output from that source, and true turns it back on.
    /// </summary>
    public void Controller_enableAudio(bool enable)
    {
        if (AudioControler != null)
        {
            AudioControler.enabled = enable;
        }
    }
    #endregion

}
