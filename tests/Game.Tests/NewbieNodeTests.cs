/*
 * Checks the newbie node report in three situations. With no game-server connection, each new node
 * goes out once as an HTTP GET to a listener started for each test, and a background thread queues
 * each query string for the assertions. With OuterNet off, nothing goes out. With a connection,
 * the node goes to the Lua side and is read back from CommonMsg.lastNode. The constructor fills
 * the login parameters the report is built from, and logoutRecord points the report at the
 * listener, so every test relies on that setup.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameCommon;
using GameNet;
using Manager;
using Xunit;

namespace Game.Tests
{
    /// <summary>The newbie node report, over HTTP when not connected and through Lua when connected.</summary>
    [Collection("Game")]
    public class NewbieNodeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own listener and port,
        /// which Dispose closes.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// The listener thread fills this and NextReport drains it, so a test can wait for a report
        /// that arrives on another thread.
        /// </summary>
        private readonly BlockingCollection<NameValueCollection> reports = new BlockingCollection<NameValueCollection>();

        public NewbieNodeTests()
        {
            // Binding to port 0 lets the OS pick a free port, which is read and then released so
            // the HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The loop runs until listener.Close makes GetContext throw, which ends the thread
            // through the empty catch; IsBackground keeps the thread from holding the process
            // open.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        reports.Add(context.Request.QueryString);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();

            // These are the values the assertions expect: pt, the account built from pt and
            // cmdUserId, and serverid.
            ParamsManager loginParams = SingletonObject<ParamsManager>.Instance;
            loginParams.AddPair("pt", "baidu", true);
            loginParams.AddPair("cmdUserId", "user1", true);
            loginParams.AddPair("serverid", "7", true);
            loginParams.AddPair("logoutRecord", "http://127.0.0.1:" + port + "/node", true);
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Returns null on timeout instead of throwing, so a test can assert that no report arrived
        /// within a short wait such as 300 ms.
        /// </summary>
        private NameValueCollection NextReport(int milliseconds = 5000)
        {
            NameValueCollection report;
            return reports.TryTake(out report, milliseconds) ? report : null;
        }

        [Fact]
        public void NotConnectedSendsOneHttpReportPerNode()
        {
            Assert.Null(NewbieNodeMessage.NewbieNodeReq(3101));
            NameValueCollection report = NextReport();
            Assert.Equal("baidu", report["pt"]);
            Assert.Equal("baidu\u001Fuser1", report["account"]);
            Assert.Equal("3101", report["curnode"]);
            Assert.Equal("7", report["serverid"]);
            Assert.Equal(BuildConfig.Instance.Cur_Platform_Flag.ToString(), report["client"]);
            Assert.Equal("0", report["node"]);
            Assert.Equal("0", report["onlinetime"]);

            // A second request for the same node brings no report within 300 ms, so each node is
            // sent only once.
            NewbieNodeMessage.NewbieNodeReq(3101);
            Assert.Null(NextReport(300));

            // The once-per-node rule also holds when the request is made from Lua.
            LuaTest.Eval("GameNet.NewbieNodeMessage.NewbieNodeReq(3102)");
            Assert.Equal("3102", NextReport()["curnode"]);
            LuaTest.Eval("GameNet.NewbieNodeMessage.NewbieNodeReq(3102)");
            Assert.Null(NextReport(300));
        }

        [Fact]
        public void WithOuterNetOffNothingIsSentOrRecorded()
        {
            // OuterNet is shared config, so finally restores it even if the assertion fails,
            // leaving later tests in the collection unaffected.
            BuildConfig.Instance.OuterNet = false;
            try
            {
                NewbieNodeMessage.NewbieNodeReq(3103);
                Assert.Null(NextReport(300));
            }
            finally
            {
                BuildConfig.Instance.OuterNet = true;
            }
            // Node 3103 was not recorded while OuterNet was off, so it is still reported once
            // OuterNet is back on.
            NewbieNodeMessage.NewbieNodeReq(3103);
            Assert.Equal("3103", NextReport()["curnode"]);
        }

        [Fact]
        public void ConnectedToTheGameServerReportsThroughLua()
        {
            // Connect succeeds against a bare TcpListener that never accepts or answers, so only
            // the client side is checked.
            TcpListener gameServer = new TcpListener(IPAddress.Loopback, 0);
            gameServer.Start();
            ParamsManager loginParams = SingletonObject<ParamsManager>.Instance;
            loginParams.AddPair("serverip", "127.0.0.1", true);
            loginParams.AddPair("port", ((IPEndPoint)gameServer.LocalEndpoint).Port.ToString(), true);
            try
            {
                GameServer.Instance.Connect();
                Assert.True(GameServer.IsConnected_());
                NewbieNodeMessage.NewbieNodeReq(3104);
                object[] sent = LuaTest.Eval("CommonMsg.lastNode[1], CommonMsg.lastNode[2], CommonMsg.lastNode[3]");
                // Lua numbers come back as double, which is why the platform flag and node are
                // compared as doubles while the server id stays a string.
                Assert.Equal(new object[] { (double)BuildConfig.Instance.Cur_Platform_Flag, 3104.0, "7" }, sent);
                Assert.Null(NextReport(300));
            }
            finally
            {
                // Logout_ runs in finally so that a failed assertion still leaves the client
                // disconnected for the next test.
                GameServer.Logout_();
                gameServer.Stop();
            }
            Assert.False(GameServer.Instance.IsConnected());
        }
    }
}
