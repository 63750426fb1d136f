/*
 * Checks each channel SDK end to end. A test enters a channel with a UseChannel block and feeds it
 * device messages through UseChannel.Send. It then runs frames until a server request, a recorded
 * device call or a Lua hand-off appears. Finally it inspects GlobalInfo, ParamsManager, the calls
 * recorded by Device and UCGameSdk, and LoginConfig. Hand-offs and device calls are counted before
 * each action and compared after, so calls left by earlier tests in the shared "Game" collection
 * don't matter. Static login settings on LoginDataInterface are reset to null in finally blocks,
 * because a set LoginAPI changes what later logins and GetLoginURl produce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Manager;
using SDK;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Channel login, payment, session calls, login data, server selection.</summary>
    [Collection("Game")]
    public class ChannelTests
    {
        /// <summary>
        /// All tests read and write the same ParamsManager, so values set by one test stay visible
        /// to the next unless overwritten or cleared.
        /// </summary>
        private static ParamsManager Params
        {
            get { return SingletonObject<ParamsManager>.Instance; }
        }

        /// <summary>
        /// The hand-off count is read before sending and waited on after. RunUntil's result is
        /// asserted, so a login that never reaches LoginValdara fails the test instead of passing
        /// quietly.
        /// </summary>
        private static void Login(string data)
        {
            int before = LuaTest.Handoff("LoginValdara");
            UseChannel.Send("RecLogin", data);
            Assert.True(Frames.RunUntil(() => LuaTest.Handoff("LoginValdara") > before));
        }

        /// <summary>
        /// Each channel parses its login string its own way, and the account is a channel prefix
        /// plus one field. For Baidu, "access3:u3" gives "baidu_u3" from the second field; for
        /// AliBaba, the whole token gives "ali_ali-token1".
        /// </summary>
        [Theory]
        [InlineData(EOnlineVersionType.AliBaba, "ali-token1", "ali_ali-token1")]
        [InlineData(EOnlineVersionType.AnZhi, "anzhi-token2:did2", "anzhi_anzhi-token2")]
        [InlineData(EOnlineVersionType.Baidu, "access3:u3", "baidu_u3")]
        [InlineData(EOnlineVersionType.HuaWei, "1700000000:p4:12:s+g=4", "huawei_p4")]
        [InlineData(EOnlineVersionType.Iqiyi, "u5:sign5:1700000000", "iqiyi_u5")]
        [InlineData(EOnlineVersionType.Oppo, "oauth6:sso6", "oppo_sso6")]
        [InlineData(EOnlineVersionType.PengYouWan, "token7:u7", "pengyouwan_u7")]
        [InlineData(EOnlineVersionType._7k7k, "vkey8:u8", "7k7k_u8")]
        public void ChannelLoginSetsAccountAndPasswordThenHandsOffToLua(EOnlineVersionType channel, string data, string account)
        {
            using (new UseChannel(channel))
            {
                Login(data);
                Assert.Equal(account, SingletonObject<GlobalInfo>.Instance.CMDUserId);
                // The password is "32" followed by the sso and person parameters, joined with "&".
                Assert.Equal("32" + Params.GetValue("sso") + "&" + Params.GetValue("person"), SingletonObject<GlobalInfo>.Instance.CMDPwd);
                Assert.Equal("127.0.0.1", GameLogic.Common.LoginConfig.IP);
            }
        }

        /// <summary>Sends a login that the server answers and checks that nothing after it ran.</summary>
        private static void LoginGoesNoFurther(EOnlineVersionType channel, string data)
        {
            using (new UseChannel(channel))
            {
                int before = LuaTest.Handoff("LoginValdara");
                // cmdUserId is preset to "before" with overwrite on. Any account the failed login
                // might set would then show up as a change.
                Params.AddPair("cmdUserId", "before", true);
                int requests = GameFixture.Server.RequestCount;
                UseChannel.Send("RecLogin", data);
                // The wait ends when the request reaches the server, not when the answer does. The
                // sleep gives the answer real time to arrive, and the three frames let any
                // callback run before the counts are checked.
                Assert.True(Frames.RunUntil(() => GameFixture.Server.RequestCount > requests));
                System.Threading.Thread.Sleep(300);
                Frames.Step(3);
                Assert.Equal(before, LuaTest.Handoff("LoginValdara"));
                Assert.Equal("before", SingletonObject<GlobalInfo>.Instance.CMDUserId);
            }
        }

        [Fact]
        public void LoginWithAnEmptyOrFailedAnswerGoesNoFurther()
        {
            // The empty middle field leaves the sign blank.
            LoginGoesNoFurther(EOnlineVersionType.Iqiyi, "u9::1700000000");
            // The server answers 404 to a login path it doesn't know.
            LoginDataInterface.LoginAPI = "https://login.fishgame.example/app.php/api/fish/simplified/baidu/phone/missing";
            try
            {
                LoginGoesNoFurther(EOnlineVersionType.Baidu, "access9:u9");
            }
            finally
            {
                // Later tests expect no LoginAPI, so GetLoginURl falls back to BaseSDK.LoginIP.
                LoginDataInterface.LoginAPI = null;
            }
        }

        [Fact]
        public void BasePluginPayHandsTheFieldsToTheDevice()
        {
            using (UseChannel channel = new UseChannel(EOnlineVersionType.General))
            {
                // The General channel uses the plain BaseSDK. Its Pay goes to the plugin class
                // with the fields array unchanged as the second argument.
                Assert.IsType<BaseSDK>(channel.SDK);
                string[] fields = { "1", "1700000000", "role1", "order1", "gold", "server", "6" };
                channel.SDK.PayValdaRa(fields);
                AndroidJavaCall pay = Device.Last("Pay");
                Assert.Equal("com.plugin.pw.MainActivity", pay.ClassName);
                Assert.Equal(fields, pay.Args[1]);
            }
        }

        [Fact]
        public void AliBabaPayAsksForASignThenPaysThroughUC()
        {
            using (UseChannel channel = new UseChannel(EOnlineVersionType.AliBaba))
            {
                // The login runs first because the pay request needs the accountId it stores.
                Login("ali-pay-token");
                string accountId = UnityDLL.GameLogic.Common.ByUtil.GetInfo("accountId");
                int paid = UCGameSdk.Calls.Count(c => c.Method == "pay");
                channel.SDK.PayValdaRa(new[] { "1", "1700000000", "role1", "order 1&2", "gold", "cb-info", "6" });
                Assert.True(Frames.RunUntil(() => UCGameSdk.Calls.Count(c => c.Method == "pay") > paid));

                Dictionary<string, object> map = UCGameSdk.Calls.Last(c => c.Method == "pay").Params;
                Assert.Equal(accountId, map["accountId"]);
                // The amount "6" is sent as "6.00".
                Assert.Equal("6.00", map["amount"]);
                // The server signs the sorted fields (less sign and signType) as the client sent them.
                string content = "accountId=" + accountId + "amount=6.00callbackInfo=cb-infocpOrderId=order 12" +
                    "notifyUrl=http://notify.paypartner.example/sdk/pay_special_ali_togame_53.php";
                Assert.Equal(Util.md5(content), map["sign"]);
            }
        }

        [Fact]
        public void BaiduPayAsksForSignAndTimeThenPaysThroughTheDevice()
        {
            using (UseChannel channel = new UseChannel(EOnlineVersionType.Baidu))
            {
                Login("access10:u10");
                int pays = Device.Calls().Count(c => c.Method == "Pay");
                // The device receives 10 values. The first seven are fields 3, 9, 4, 6, 5, 0 and 8
                // of the request, for example order10, shop10 and the item name. Then come a
                // 32-hex-digit sign, "1" and a numeric time, which are filled in after the server
                // asks.
                channel.SDK.PayValdaRa(new[] { "1001", "1700000000", "role10", "order10", "金币 10", "S1", "6", "zone", "Hero", "shop10" });
                Assert.True(Frames.RunUntil(() => Device.Calls().Count(c => c.Method == "Pay") > pays));

                string[] payParams = (string[])Device.Last("Pay").Args[1];
                Assert.Equal(10, payParams.Length);
                Assert.Equal(new[] { "order10", "shop10", "金币 10", "6", "S1", "1001", "Hero" }, payParams.Take(7));
                Assert.Matches("^[0-9a-f]{32}$", payParams[7]);
                Assert.Equal("1", payParams[8]);
                Assert.Matches("^[0-9]+$", payParams[9]);
            }
        }

        [Fact]
        public void SessionMessagesReachTheSdkAndLua()
        {
            using (new UseChannel(EOnlineVersionType.Baidu))
            {
                int quit = LuaTest.Handoff("QuitToLoginScene");
                int relogin = LuaTest.Handoff("ChangeAccountReLogin");
                // Across the three Restart codes there is exactly one QuitToLoginScene and one
                // ChangeAccountReLogin hand-off.
                UseChannel.Send("Restart", "1");
                UseChannel.Send("Restart", "2");
                UseChannel.Send("Restart", "3");
                Assert.Equal(quit + 1, LuaTest.Handoff("QuitToLoginScene"));
                Assert.Equal(relogin + 1, LuaTest.Handoff("ChangeAccountReLogin"));
                // A "quit" message hands off QuitToLoginScene again.
                UseChannel.Send("Rec", "quit");
                Assert.Equal(quit + 2, LuaTest.Handoff("QuitToLoginScene"));
                UseChannel.Send("RecMac", "00:11:22:33:44:55");
                Assert.Equal("00:11:22:33:44:55", SingletonObject<GlobalInfo>.Instance.Mac);
            }
        }

        [Fact]
        public void HuaWeiGetSignHandsTheServersSignToTheDevice()
        {
            using (new UseChannel(EOnlineVersionType.HuaWei))
            {
                int signs = Device.Calls().Count(c => c.Method == "RecSign");
                // The text after '#' is signed. The device gets back the MD5 of "server 1:order"
                // as RecSign's second argument.
                UseChannel.Send("Rec", "GetSign#server 1:order");
                Assert.True(Frames.RunUntil(() => Device.Calls().Count(c => c.Method == "RecSign") > signs));
                Assert.Equal(Util.md5("server 1:order"), Device.Last("RecSign").Args[1]);
            }
        }

        [Fact]
        public void ReportInfoGoesToUCForAliBabaAndToTheDeviceForOthers()
        {
            string[] info = { "zone1", "12", "role1", "Hero", "30", "gold", "power" };
            using (UseChannel channel = new UseChannel(EOnlineVersionType.AliBaba))
            {
                channel.SDK.ReportInfo(info);
                Dictionary<string, object> role = UCGameSdk.Calls.Last(c => c.Method == "submitRoleData").Params;
                Assert.Equal("role1", role["roleId"]);
                // The level string "30" reaches UC as the long 30.
                Assert.Equal(30L, role["roleLevel"]);
                Assert.Equal("zone1", role["zoneId"]);
            }
            using (UseChannel channel = new UseChannel(EOnlineVersionType._7k7k))
            {
                channel.SDK.ReportInfo(info);
                Assert.Equal(info, Device.Last("ReportInfo").Args[1]);
            }
        }

        [Fact]
        public void PluginCallsReachTheDevice()
        {
            using (UseChannel channel = new UseChannel(EOnlineVersionType.PengYouWan))
            {
                // Only calls made after this index are compared. They appear in the order the SDK
                // methods were called, and the ShockScreen duration stays an int.
                int start = Device.Calls().Length;
                BaseSDK sdk = (BaseSDK)channel.SDK;
                sdk.Login();
                sdk.Logout();
                sdk.ShowExit();
                sdk.SetPower();
                sdk.ShockScreen(500);
                sdk.ShowSplash();
                sdk.Call("Share", "text");
                string[] methods = Device.Calls().Skip(start).Select(c => c.Method).ToArray();
                Assert.Equal(new[] { "Login", "Logout", "ShowExit", "SetPower", "ShockScreen", "ShowSplash", "Share" }, methods);
                Assert.Equal("text", Device.Last("Share").Args[1]);
                Assert.Equal(500, Device.Last("ShockScreen").Args[1]);
                Assert.IsType<DataStatisticsEmptyImpl>(sdk.GetDataStatistics());
            }
        }

        [Fact]
        public void WindowsPlatformTakesMessagesWithoutADevice()
        {
            // Without a UseChannel block the current SDK is the Windows one. Its messages and
            // calls leave the device call list exactly as long as before.
            ISDKPlatform sdk = NotificationManager.Get().CurrentSDK;
            Assert.IsType<WindowsSDKImp>(sdk);
            int start = Device.Calls().Length;
            UseChannel.Send("RecLogin", "token:uid");
            UseChannel.Send("Rec", "quit");
            sdk.Login();
            sdk.PayValdaRa(new[] { "1" });
            Assert.Equal(start, Device.Calls().Length);
            Assert.NotNull(sdk.GetDataStatistics());
        }

        [Fact]
        public void LoginDataSetsTheLoginUrlAndServerUntilARequestFails()
        {
            try
            {
                // A server id sets both the login API, which contains "plat" plus the id, and
                // LoginServerId.
                LoginDataInterface.RequestLoginData("3", "1.0.0", "1700000000");
                Assert.Contains("plat3", LoginDataInterface.LoginAPI);
                Assert.Equal("3", LoginDataInterface.LoginServerId);
                BaseSDK sdk = new BaiduSdk();
                // With LoginAPI set, GetLoginURl returns it as is and ignores the path passed in.
                Assert.Equal(LoginDataInterface.LoginAPI, sdk.GetLoginURl("/app.php/other"));
                Assert.Equal("3", sdk.GetServerID());

                string api = LoginDataInterface.LoginAPI;
                // An empty server id leaves the earlier API and server id in place.
                LoginDataInterface.RequestLoginData("", "1.0.0", "1700000000");
                Assert.Equal(api, LoginDataInterface.LoginAPI);
                Assert.Equal("3", LoginDataInterface.LoginServerId);
            }
            finally
            {
                LoginDataInterface.LoginAPI = null;
                LoginDataInterface.LoginServerId = null;
            }
            // Once both are null, the URL is LoginIP plus the path and the server id defaults to
            // "1".
            Assert.Equal(BaseSDK.LoginIP + "/path", new BaiduSdk().GetLoginURl("/path"));
            Assert.Equal("1", new BaiduSdk().GetServerID());
        }

        [Fact]
        public void SelectServerFillsLoginConfig()
        {
            GlobalInfo info = SingletonObject<GlobalInfo>.Instance;
            info.SelectServer(ServerIP.自定义);
            Assert.Equal("127.0.0.1", GameLogic.Common.LoginConfig.IP);
            Assert.Equal(9250, GameLogic.Common.LoginConfig.Port);
            Assert.Equal("1", GameLogic.Common.LoginConfig.ServerId);

            info.SelectServer(ServerIP.内网_214_9251);
            Assert.Equal("1001214", GameLogic.Common.LoginConfig.ServerId);
            Assert.Equal(9251, info.Port);
            // NONE leaves the previously selected server id, "1001214", in place.
            info.SelectServer(ServerIP.NONE);
            Assert.Equal("1001214", info.ServerId);
        }

        [Fact]
        public void LoginParamsAndPasswordBranches()
        {
            GlobalInfo info = SingletonObject<GlobalInfo>.Instance;
            // Clearing first removes the sso, person and other values earlier tests left, so each
            // password below depends only on the pairs set here.
            Params.Clear();
            Params.AddJson("'qid':'pw 1','pt':'pw','sign':'s1','checktype':'2','is_zb':'1','middle_icon':'https://img.platform.example/upload/a.png'");
            info.GetAccount();
            info.CalcPwd();
            // The space in the qid "pw 1" is dropped. With pt "pw" and checktype "2", the password
            // is the sign itself. The icon keeps only the last path segment of the URL.
            Assert.Equal("pw1", info.CMDUserId);
            Assert.Equal("s1", info.CMDPwd);
            Assert.True(info.IsAnchor);
            Assert.Equal("a.png", info.Icon);
            Params.AddPair("qid", "", true);
            // An empty qid keeps the account set before.
            info.GetAccount();
            Assert.Equal("pw1", info.CMDUserId);

            Params.AddPair("pt", "baidu", true);
            Params.AddPair("fcm", "1", true);
            Params.AddPair("dtime", "99", true);
            info.CalcPwd();
            // The Baidu branch with fcm 1 and dtime 99 builds "331&99&&s1" from the same sign.
            Assert.Equal("331&99&&s1", info.CMDPwd);

            Params.AddPair("checktype", "", true);
            Params.AddPair("sso", "sso1", true);
            info.CalcPwd();
            // Once checktype is emptied, the sso form applies. No person value is set, so the
            // string ends at "&".
            Assert.Equal("31sso1&", info.CMDPwd);

            Params.AddPair("is_zb", "", true);
            // IsAnchor reads is_zb on each access; it turns false without another GetAccount call.
            Assert.False(info.IsAnchor);
        }
    }
}
