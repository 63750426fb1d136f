namespace GameCommon
{

    /// <summary>
    /// M_ and PC_ are separate code sets, and the same number means different steps in each. For
    /// example, 101 is M_SDKLogin but PC_MainRun. Codes stay unique within one set.
    /// </summary>
    public class NewbieNodeConst
    {
        /// <summary>
        /// 主线程运行
        /// </summary>
        public static int M_MainRun = 21;
        /// <summary>
        /// 开始热更
        /// </summary>
        public static int M_HotUpdate = 22;
        /// <summary>
        /// 开始加载脚本代码
        /// </summary>
        public static int M_ScriptRun = 23;
        /// <summary>
        /// 开始加载资源
        /// </summary>
        public static int M_LoadResource = 24;
        /// <summary>
        /// 加载新手引导重新赋值
        /// </summary>
        public static int M_LoadNewbieGuide = 25;
        /// <summary>
        /// 引导帧器出现
        /// </summary>
        public static int M_NewbieGuideStep = 26;
        //501.SDK登录进行中
        public static int M_SDKLogin = 101;

        //502.SDK登录成功
        public static int M_SDKLoginSuccess = 102;

        //603.开始进行账号登录
        public static int M_StartLogin = 104;

        //604.发送登录消息
        public static int M_SendLoginMsg = 105;

        //605.账号登录成功
        public static int M_LoginSuccess = 106;

        //602.开始连接游戏服
        public static int M_ConnectToGameServer = 107;

        //102.进入游戏成功
        public static int M_EnterGameSuccess = 202;

        /// <summary>
        /// 加载大厅检查必要资源
        /// </summary>
        public static int M_EnterHall = 401;

        /// <summary>
        /// 领取礼包
        /// </summary>
        public static int M_GetGift = 402;

        /// <summary>
        /// 加载每次需要加载的小游戏资源
        /// </summary>
        public static int M_LoadArcadeSource = 403;

        /// <summary>
        /// 打开小游戏大厅
        /// </summary>
        public static int M_EnterArcadeSuccess = 404;

        //401.领取任务
        public static int M_ComplateTask = 501;

        //主线程运行
        public static int PC_MainRun = 101;
        //开始热更
        public static int PC_HotUpdate = 102;
        //开始加载脚本代码
        public static int PC_ScriptRun = 103;

        //604.开始进行账号登录
        public static int PC_StartLogin = 104;

        //104.加载小游戏资源
        public static int PC_LoadArcadeSource = 105;

        //604.发送登录消息
        public static int PC_SendLoginMsg = 106;

        //605.账号登录成功
        public static int PC_LoginSuccess = 107;

        //602.开始连接游戏服
        public static int PC_ConnectToGameServer = 108;

        //102.进入游戏成功
        public static int PC_EnterGameSuccess = 202;

        //加载新手引导重新赋值
        public static int PC_LoadNewbieGuide = 204;

        //引导帧器出现                                
        public static int PC_NewbieGuideStep = 301;

        //加载大厅检查必要资源
        public static int PC_EnterHall = 401;

        //领取礼包
        public static int PC_GetGift = 402;

        //打开小游戏大厅
        public static int PC_EnterArcadeSuccess = 404;

        //401.领取任务
        public static int PC_ComplateTask = 501;
    }

}
