/// <summary>
/// Bridge to the store channel's SDK. Results come back through the Rec* methods as strings.
/// </summary>
public interface ISDKPlatform
{
    /// <summary>
    /// 此接口里返回的数据与服务器进行比较判断登陆是否有效
    /// </summary>
    /// <param name="s"></param>
    void RecLogin(string s);
    void RecPay(string s);
    void Rec(string s);
    //读取MAC地址
    void GetMac();
    void RecMac(string mac);
    void Init();
    //平台SDK登陆接口
    void Login();
    void Logout();
    void SetPower();
    void ShockScreen(int time);
    /// <summary>
    /// 自定义启动页
    /// </summary>
    void ShowSplash();
    void ShowExit();
    void PayValdaRa(string[] param);
    /// <summary>
    /// 上报一些游戏额外信息
    /// 0-数据帐号
    /// 1-游戏等级 : 12
    /// 2-服务器（可以为服务器名称或者服务器id，由各游戏负责人技术自行决定写法）: 1
    /// 3-角色名
    /// 4-VIP等级（如果游戏没有vip写“未开启VIP”七个汉字）: VIP0
    /// 5-金钱数量（如果有多种货币则由游戏自己处理到战斗力中）: 78989
    /// 6-战斗力（如果游戏无法统计战斗力，可通过公式计算出来）: 890666900
    /// </summary>
    /// <param name="param"></param>
    void ReportInfo(string[] param);
    /// <summary>
    /// 游戏可在此接口中隐藏sdk切换按钮，或者显示防沉迷弹窗等俗物
    /// </summary>
    void OnLoginSuccess();
    /// <summary>
    /// 供一些特殊sdk调用
    // name: 渠道标识 
    //  param: 参数
    /// </summary>
    /// <param name="name"></param>
    /// <param name="param"></param>
    void Call(string name, string param);
    /// <summary>
    /// 采用默认浏览器打开指定URL
    /// </summary>
    void OpenUrlByDefaultBrowser(string url);
    /// <summary>
    /// Gives the analytics hooks for this channel.
    /// </summary>
    SDK.IDataStatistics GetDataStatistics();
}
