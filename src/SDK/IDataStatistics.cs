namespace SDK
{
    /// <summary>
    /// 统计接口
    /// 
    /// 游戏中有几个地方需要添加统计：
    /// 	1、玩家账号成功登录游戏后，调用OnLogin()
    /// 	2、玩家创建角色成功（需要将角色名发送给服务器），调用OnCreateRole()
    /// 	3、玩家支付成功后服务器验证通过，调用OnPay()
    /// </summary>
    public interface IDataStatistics
    {
        #region required
        /// <summary>
        /// Required members that every channel implements. Per the notes above, OnLogin follows a
        /// successful login and OnCreateRole follows a confirmed role creation.
        /// </summary>
        void Initialize();

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="account"></param>
        void OnRegister(string account);

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="account"></param>
        void OnLogin(string account);

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="name"></param>
        void OnCreateRole(string name);
        #endregion


        #region optional
        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="account"></param>
        /// <param name="orderId"></param>
        /// <param name="amount"></param>
        /// <param name="currencyType">虚拟货币单位（如元宝）</param>
        /// <param name="payType"></param>
        /// <param name="other_param"></param>
        void OnPay(string account, string orderId, int amount, string currencyType, string payType, string other_param);

        /// <summary>
        /// 充值带物品
        /// </summary>
        /// <param name="account"></param>
        /// <param name="orderId"></param>
        /// <param name="amount"></param>
        /// <param name="currencyType">虚拟货币单位（如元宝）</param>
        /// <param name="payType"></param>
        /// <param name="itemId"></param>
        /// <param name="itemCount"></param>
        /// <param name="other_param"></param>
        void OnPayWithItem(string account, string orderId, int amount, string currencyType, string payType, string itemId, int itemCount, string other_param);

        /// <summary>
        /// 接收方分享，按钮上报
        /// </summary>
        void OnCustEvent1();
        /// <summary>
        /// The further custom events follow the pattern of OnCustEvent1, and their meaning is set
        /// by each channel.
        /// </summary>
        void OnCustEvent2();
        void OnCustEvent3();
        void OnCustEvent4();
        void OnCustEvent5();
        void OnCustEvent6();
        void OnCustEvent7();
        void OnCustEvent8();
        void OnCustEvent9();
        void OnCustEvent10();
        #endregion

    }
}
