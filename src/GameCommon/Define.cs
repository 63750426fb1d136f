/*
 * Declares small shared types used across the game: a three-way direction, a sprite paired with
 * its name, and enumerations that select the build type, the server endpoint, the platform, the
 * login method and the online distribution branch.
 */
using UnityEngine;

public enum EDirection
{
    Left,
    Center,
    Right
}

public struct PicAndName
{
    public Sprite pic;
    public string picName;
}

namespace GameCommon
{
    public enum EBuildType
    {
        OUT_NET,
        IN_NET,
        IN_NET_EDITOR
    }

    public enum ServerIP
    {
        /// <summary>
        /// NONE is pinned at -1, so the first real entry takes 0 and each later entry counts up
        /// from there.
        /// </summary>
        NONE = -1,

        内网_27,
        内网_43,
        内网_86,
        内网_239,
        内网_214_9250,
        内网_214_9251,

        外网_S1,
        外网_ban,
        外网_202_9250,

        斗鱼_测试服,

        通用_外网,
        /// <summary>
        /// 自定义IP地址
        /// </summary>
        自定义,
    }

    public enum EPlatFormSelect
    {
        Editor,
        Windows,
        Android,
        IOS
    }

    public enum ELoginType
    {

        InputAccount,
        Program,
        SDK
    }

    /// <summary>
    /// 在线版本分支
    /// </summary>
    public enum EOnlineVersionType
    {
        /// <summary>
        /// Every value here is set explicitly, so inserting or reordering members does not change
        /// the numbers of the existing ones.
        /// </summary>
        General = 0,//通用版本
        Valdara = 1,//斗鱼
        _7k7k = 2,
        Baidu = 3,
        _37 = 4,
        _4399 = 5,
        YunQu = 6,
        Xunlei = 7,
        AppStore = 8,
        Iqiyi = 9,
        _360 = 10,
        Oppo = 11,
        YuLong = 12,
        Vivo = 13,
        XiaoMi = 14,
        HuaWei = 15,
        PengYouWan = 16,
        YingYongBao = 17,
        AnZhi = 18,
        QiDian = 19,
        //支付宝稍后支付SDK。
        //支付宝快捷支付SDK
        AliBaba = 20,
        _37JuWan = 21,
        _37Release = 22,
        _2144 = 23,
    }
} 
