/*
 * Exercises assorted helpers against real files in the temp folder, live GameObjects and the
 * program's Lua state. The list files hold a version line followed by path|md5|size rows, written
 * in a form that is not plain text. Other tests cover hashing, string and number conversions,
 * bundle scrambling and loading, hierarchy lookup, the Lua timer table, DebugWatch, Debugger
 * levels and the web page bridge. Work that Unity defers, such as Destroy or a coroutine, is
 * advanced by stepping frames through Frames before the asserts. Tests that change shared switches
 * or the console writer restore them in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GameCommon;
using GameLogic.Common;
using UnityEngine;
using Web;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The resource-file utilities, LuaTime, DebugWatch, Debugger, GlobalValdara,
    /// MacAddress, and the web page bridge.
    /// </summary>
    [Collection("Game")]
    public class UtilTests
    {
        private static string TempFile(string name)
        {
            // A fresh GUID in each name keeps a run from reading a file left behind by an earlier
            // one.
            return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + "-" + name);
        }

        [Fact]
        public void BinaryFilesRoundTripAndReadAsListsVersionsAndDictionaries()
        {
            string path = TempFile("list.bytes");
            // The content is a version line v-12 and two path|md5|size rows with a trailing
            // newline; both the \r\n and \n line endings are split.
            Util.SaveToBinaryFile("v-12\r\nui/main|abc|10\nui/Hall|def|20\n", path);
            // The first byte on disk is not 'v', so the text is not stored as written.
            Assert.NotEqual((byte)'v', File.ReadAllBytes(path)[0]);
            // Reading back drops the trailing newline.
            Assert.Equal("v-12\r\nui/main|abc|10\nui/Hall|def|20", Util.ReadFromBinaryFile(path));
            Assert.Equal(new[] { "v-12", "ui/main|abc|10", "ui/Hall|def|20" }, Util.ReadArrFromBinaryFile(path));
            // The version is the number after the dash in the first line: 12 from v-12.
            Assert.Equal(12, Util.ReadVersionNumFromBinaryFile(path));

            // With true, the row written as ui/Hall is found under ui/hall, and the version line
            // is not counted, leaving 2 entries.
            var dic = Util.ReadDicFromBinaryFile(path, true);
            Assert.Equal(2, dic.Count);
            Assert.Equal("def", dic["ui/hall"].md5);

            // ReadDicFromMemory works on the raw file bytes, keeps the paths' case and parses size
            // as a number.
            var fromMemory = Util.ReadDicFromMemory(File.ReadAllBytes(path));
            Assert.Equal(20, fromMemory["ui/Hall"].size);
            Assert.Equal("abc", fromMemory["ui/main"].md5);

            // A first line of 12 has no part after a dash, so reading the version throws
            // IndexOutOfRangeException.
            Util.SaveToBinaryFile("12\n", path);
            Assert.Throws<IndexOutOfRangeException>(() => Util.ReadVersionNumFromBinaryFile(path));
            File.Delete(path);
        }

        [Fact]
        public void HashesVersionsAndTextHelpers()
        {
            // This is the standard lower-case hex MD5 digest of abc, and md5file must give the
            // same digest for a file with the same contents.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Util.md5("abc"));
            string path = TempFile("md5.txt");
            File.WriteAllText(path, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Util.md5file(path));
            File.Delete(path);
            // A missing file surfaces as a plain Exception whose message starts with the md5file()
            // prefix.
            Exception missing = Assert.Throws<Exception>(() => Util.md5file(path));
            Assert.StartsWith("md5file() fail, error:", missing.Message);

            // 1.2.3 gives 1*10000 + 2*100 + 3 = 10203.
            Assert.Equal(10203, Util.ConvertVersion("1.2.3"));
            Assert.Equal(0, Util.ConvertVersion(""));
            Assert.True(Util.EqualsWithHead("bundle_main", "bundle"));
            Assert.False(Util.EqualsWithHead("ab", "abc"));
            // Uid keeps the part after the last underscore, or the whole string when there is
            // none.
            Assert.Equal("42", Util.Uid("a_b_42"));
            Assert.Equal("42", Util.Uid("42"));
            // Float rounds to two decimals, so 1.236 becomes 1.24.
            Assert.Equal(1.24f, Util.Float(1.236));
            Assert.Equal(7, Util.Int("7"));
            Assert.Equal(7L, Util.Long(7.0));
            // These bounds follow the declared members of EOnlineVersionType and ServerIP and
            // change if those enums change.
            Assert.Equal(23, Util.GetEnumMaxValue(typeof(EOnlineVersionType)));
            Assert.Equal(-1, Util.GetEnumMinValue(typeof(ServerIP)));
            Assert.Equal("file:///data/a.bundle", Util.CheckPath("/data/a.bundle"));
            Assert.Equal("file:///data/a.bundle", Util.CheckPath("file:///data/a.bundle"));
            Assert.Equal(214, GlobalValdara.ConvertSID(1001214));
            Assert.Equal("", MacAddress.GetMacAddressByNetBios());
            Assert.True(Util.NetAvailable);
        }

        [Fact]
        public void ScrambledBundlesLoadThroughSign()
        {
            byte[] plain = Encoding.UTF8.GetBytes("bundle-bytes");
            // Applying Sign twice gives back the plain bytes; Clone keeps plain unchanged for the
            // comparisons.
            byte[] scrambled = Util.Sign((byte[])plain.Clone(), plain.Length);
            Assert.NotEqual(plain, scrambled);
            Assert.Equal(plain, Util.Sign((byte[])scrambled.Clone(), scrambled.Length));

            string path = TempFile("a.bundle");
            File.WriteAllBytes(path, scrambled);
            Assert.NotNull(Util.LoadBundle(path));
            // Opening with FileShare.None throws if LoadBundle still holds the file, so this line
            // checks that the handle was closed.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose(); // closed again

            AssetBundle loaded = null;
            // LoadBundleAsync is a coroutine, so it needs a MonoBehaviour to run on and frames to
            // advance; RunUntil steps them for up to ten real seconds.
            GameLogic.Launcher.Instance.StartCoroutine(Util.LoadBundleAsync(path, b => loaded = b));
            Assert.True(Frames.RunUntil(() => loaded != null));
            File.Delete(path);
        }

        [Fact]
        public void HierarchyHelpersFindAddAndClearChildren()
        {
            GameObject root = new GameObject("UtilRoot");
            GameObject a = new GameObject("A");
            a.transform.SetParent(root.transform);
            GameObject b = new GameObject("B");
            b.transform.SetParent(root.transform);
            b.AddComponent<ShaderProperty>();

            Assert.Same(b, Util.Child(root, "B"));
            Assert.Null(Util.Child(root, "C"));
            Assert.Same(b, Util.Peer(a, "B"));
            Assert.NotNull(Util.Get<ShaderProperty>(root, "B"));
            Assert.Null(Util.Get<ShaderProperty>(root, "A"));

            ShaderProperty old = b.GetComponent<ShaderProperty>();
            // Add replaces the existing component, but Unity destroys the old one only at the end
            // of the frame, so it compares equal to null only after Frames.Step.
            ShaderProperty added = Util.Add<ShaderProperty>(b);
            Frames.Step();
            Assert.True(old == null);
            Assert.Same(added, b.GetComponent<ShaderProperty>());

            // Destroy takes effect after the frame, so the child count stays 2 until the next
            // step.
            Util.ClearChild(root.transform);
            Assert.Equal(2, root.transform.childCount);
            Frames.Step();
            Assert.Equal(0, root.transform.childCount);
            GameObject.Destroy(root);
        }

        [Fact]
        public void LuaTimeFillsTheLuaTimerTable()
        {
            // Stepping first gives Time.deltaTime a real frame delta; the values are compared to
            // three decimals after the round trip through Lua.
            Frames.Step();
            LuaTime.UpdateTimer();
            object[] time = LuaTest.Eval("LuaTimer.time, LuaTimer.deltaTime");
            Assert.Equal(Time.time, Convert.ToSingle(time[0]), 3);
            Assert.Equal(Time.deltaTime, Convert.ToSingle(time[1]), 3);
        }

        [Fact]
        public void DebugWatchStopsTheFirstWatchOfAName()
        {
            // Two watches share the name load: End by name stops only the first, and End with an
            // instance stops that watch.
            DWatch first = DebugWatch.Begin("load");
            DWatch second = DebugWatch.Begin("load");
            DebugWatch.End("load");
            Assert.False(first.Stopwatch.IsRunning);
            Assert.True(second.Stopwatch.IsRunning);
            DebugWatch.End(second);
            Assert.False(second.Stopwatch.IsRunning);
        }

        [Fact]
        public void DebuggerSwitchesTurnLevelsOff()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Debugger output is captured through Console.Out; with EnableLog off, Log is hidden
            // but LogError still prints.
            Console.SetOut(output);
            try
            {
                Debugger.EnableLog = false;
                Debugger.Log("hidden {0}", 1);
                Debugger.LogError("shown {0}", 2);
            }
            finally
            {
                Debugger.EnableLog = true;
                Console.SetOut(console);
            }
            Assert.DoesNotContain("hidden 1", output.ToString());
            Assert.Contains("shown 2", output.ToString());
        }
    
        [Fact]
        public void WebPagesOpenCloseAndPassTheirMessages()
        {
            WebBrowserManager web = WebBrowserManager.Instance;
            string message = null;
            int closed = 0;
            // The Lua callbacks count their calls so the test can check that each fires once,
            // alongside the C# listeners for the same page messages.
            UnityDLL.LuaCustom.Lua.lua.DoString("WebMessages = 0 WebClosed = 0 " +
                "function OnWebMessage(m) WebMessages = WebMessages + 1 WebMessage = m end function OnWebClosed() WebClosed = WebClosed + 1 end");
            web.SetOnResponseListener(m => message = m);
            web.SetOnClosedListener(() => closed++);
            web.SetOnResponseListenerLua(UnityDLL.LuaCustom.Lua.GetFunction("OnWebMessage"));
            web.SetOnClosedListenerLua(UnityDLL.LuaCustom.Lua.GetFunction("OnWebClosed"));
            web.SetSize(800, 600);
            web.OpenUrl("http://pages.example/help");
            // The first argument of the OpenWebView device call is skipped; the rest are the URL
            // and the size set before opening.
            Assert.Equal(new object[] { "http://pages.example/help", 800, 600 }, Device.Last("OpenWebView").Args.Skip(1));

            GameObject page = GameObject.Find("WebBrowserManager");
            // Messages reach the page object the way the device sends them, and close is handled
            // as the page closing, not as a response.
            page.SendMessage("RecMsg", "paid:1");
            page.SendMessage("RecMsg", "close");
            Assert.Equal("paid:1", message);
            Assert.Equal(1, closed);
            Assert.Equal(new object[] { 1.0, 1.0, "paid:1" }, LuaTest.Eval("WebMessages, WebClosed, WebMessage"));

            // Counting calls before and after Close checks that it sends exactly one CloseWebView
            // to the device.
            int closes = Device.Calls().Count(c => c.Method == "CloseWebView");
            web.Close();
            Assert.Equal(closes + 1, Device.Calls().Count(c => c.Method == "CloseWebView"));
            // After Close, another close message from the page triggers neither the C# nor the Lua
            // closed listener.
            page.SendMessage("RecMsg", "close");
            Assert.Equal(1, closed);
            Assert.Equal(1.0, LuaTest.Eval("WebClosed")[0]);
        }
    }
}
