/*
 * Drives game code through its Lua bindings. Each test evaluates Lua with LuaTest.Eval, passes C#
 * objects in as the vararg `...`, reads the Lua results back as an object array, and then advances
 * game time with Frames before checking the C# side. Lua numbers come back as doubles, so counts
 * and flags read from Lua are compared with 2.0 rather than 2. All tests share one game through
 * the "Game" collection. A test that changes BuildConfig.Instance restores it in finally, and each
 * test that creates a GameObject destroys it and steps one frame before it ends.
 */
using System;
using GameCommon;
using GameLogic.BYComponent;
using GameLogic.Common;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start, the build config, and each Lua binding used from Lua.</summary>
    [Collection("Game")]
    public class BindingTests
    {
        [Fact]
        public void StartBringsUpLuaTheConfiguredSdkAndTheViews()
        {
            // Eval returns every value the chunk yields, in order; [0] is the first.
            Assert.Equal("127.0.0.1", LuaTest.Eval("GameCommon.BuildConfig.Instance.InputServerIP")[0]);
            Assert.Equal("SDK." + BuildConfig.Instance.OnlineVersionInfo.SDKClassName, NotificationManager.Get().CurrentSDK.GetType().FullName);
            Assert.NotNull(MessageBox.Instance);
            Assert.False(MessageBox.Instance.gameObject.activeSelf);
            Assert.NotNull(AssetsManager.Get().GetSprite("face1_1_01"));
            Assert.Equal(1f, GameObject.Find("Launcher/UIManager/UILoading").GetComponent<UnityDLL.GameLogic.BYComponent.UILoading>().progress);
        }

        [Fact]
        public void BuildConfigInitPadsTheEntriesAndKeepsTheSetOnes()
        {
            // The asset starts with one platform holding one version entry. Init pads it to 4
            // platforms of 24 entries each, and the entry already set, with AppName "kept",
            // survives.
            BuildConfig config = ScriptableObject.CreateInstance<BuildConfig>();
            config.PlatformInfos = new System.Collections.Generic.List<PlatformInfo> { new PlatformInfo() };
            config.PlatformInfos[0].OnlineVersionInfos = new System.Collections.Generic.List<OnlineVersionInfo> { new OnlineVersionInfo { AppName = "kept", ProgramVersion = "2.1.0", LoginProgram = 3, DownloadUrl = "http://d" } };
            config.Init();
            Assert.Equal(4, config.PlatformInfos.Count);
            Assert.All(config.PlatformInfos, p => Assert.Equal(24, p.OnlineVersionInfos.Count));
            // AppName, ProgramVersion and DownloadUrl are read from the currently selected
            // platform/version entry, which after Init is the one set above.
            Assert.Equal("kept", config.AppName);
            Assert.Equal("2.1.0", config.ProgramVersion);
            Assert.Equal("http://d", config.DownloadUrl);
            Assert.Equal(1, config.Cur_Platform_Flag);
            Assert.Contains("LoginProgram:3", config.GetBuildString());
            // Selecting another platform and version lands on a padded entry. Its SDKClassName is
            // still null, and the platform flag follows the selection, from 1 to 4.
            config.PlatformSelect = EPlatFormSelect.IOS;
            config.OnlineVersionType = EOnlineVersionType._2144;
            Assert.Null(config.OnlineVersionInfo.SDKClassName);
            Assert.Equal(4, config.Cur_Platform_Flag);

            // An asset with more entries than the enums have values keeps them all.
            config.PlatformInfos.Add(new PlatformInfo());
            config.PlatformInfos[0].OnlineVersionInfos.Add(new OnlineVersionInfo());
            // Init runs on a task with a 5 s wait, so a loop that never ends fails the assertion
            // instead of hanging the test run.
            Assert.True(System.Threading.Tasks.Task.Run(config.Init).Wait(5000));
            // Here there are 5 platforms against 4 and 25 entries against 24, and nothing is cut
            // back to the enum sizes.
            Assert.Equal(5, config.PlatformInfos.Count);
            Assert.Equal(25, config.PlatformInfos[0].OnlineVersionInfos.Count);
            Assert.Equal("kept", config.PlatformInfos[0].OnlineVersionInfos[0].AppName);
        }

        [Fact]
        public void BuildConfigFromLua()
        {
            BuildConfig config = BuildConfig.Instance;
            // The frame rate is saved here because the Lua chunk changes it on the shared
            // instance; finally puts it back.
            int frameRate = config.GameFrameRate;
            try
            {
                // The chunk returns nine values. pcall contributes two of them, r[7] false and
                // r[8] the error message. b is a fresh config from New, so it is not the
                // singleton; Init pads it to 4 platforms.
                object[] r = LuaTest.Eval(@"(function()
                    local c = GameCommon.BuildConfig.Instance
                    c.GameFrameRate = 45
                    local b = GameCommon.BuildConfig.New()
                    b:Init()
                    return c.PlatformSelect, c.Cur_Platform_Flag, c.OuterNet, c:GetBuildString(),
                        GameCommon.BuildConfig._instance == c, b == c, b,
                        pcall(function() c.Cur_Platform_Flag = 3 end)
                end)()");
                Assert.Equal(45, config.GameFrameRate);
                Assert.Equal(EPlatFormSelect.Windows, r[0]);
                Assert.Equal(2.0, r[1]);
                Assert.Equal(true, r[2]);
                Assert.Equal(config.GetBuildString(), r[3]);
                Assert.Equal(true, r[4]);
                Assert.Equal(false, r[5]);
                Assert.Equal(4, ((BuildConfig)r[6]).PlatformInfos.Count);
                Assert.Equal(false, r[7]);
                // Assigning Cur_Platform_Flag from Lua fails, and the error names the field.
                Assert.Contains("Cur_Platform_Flag", (string)r[8]);
            }
            finally
            {
                config.GameFrameRate = frameRate;
            }
        }

        [Fact]
        public void WrongCallsRaiseTheWrapsMessageAndLuaGoesOn()
        {
            // pcall catches the error raised from inside the binding, so the Lua state keeps
            // working and the message comes back as the second result.
            object[] r = LuaTest.Eval(@"pcall(GameCommon.BuildConfig.New, 1)");
            Assert.Equal(false, r[0]);
            Assert.Equal("invalid arguments to ctor method: GameCommon.BuildConfig.New", r[1]);

            // Init is called with a dot and no self, which matches no overload.
            r = LuaTest.Eval(@"pcall(GameCommon.BuildConfig.Instance.Init)");
            Assert.Equal(false, r[0]);
            Assert.Contains("no overload", (string)r[1]);

            r = LuaTest.Eval(@"pcall(GameLogic.BYComponent.UICut.CutIn, 'x', 1)");
            Assert.Equal(false, r[0]);

            // Outside pcall, a Lua error surfaces in C# as a LuaException.
            Assert.Throws<LuaException>(() => LuaTest.Eval("GameNet.NewbieNodeMessage.New(2)"));
            // Space and & are percent-encoded, and the CJK character becomes its three UTF-8
            // bytes.
            Assert.Equal("a%20b%26%E4%B8%AD", LuaTest.Eval("encodeURI(...)", "a b&中")[0]);
            // The state still answers a plain read after all the failed calls above.
            Assert.Equal(EPlatFormSelect.Windows, LuaTest.Eval("GameCommon.BuildConfig.Instance.PlatformSelect")[0]);
        }

        [Fact]
        public void UICutFromLua()
        {
            LuaTest.Eval("GameLogic.BYComponent.UICut.CreateInstance()");
            GameObject cut = GameObject.Find("Cut_UI");
            Animator animator = cut.GetComponentInChildren<Animator>();
            // The animator has played nothing after 0.1 s. It shows Cut1 by 0.3 s, past the 0.2
            // passed to CutIn.
            LuaTest.Eval("GameLogic.BYComponent.UICut.CutIn(false, 0.2)");
            Frames.RunFor(0.1f);
            Assert.Null(animator.playedState);
            Frames.RunFor(0.2f);
            Assert.Equal("Cut1", animator.playedState);

            GameObject host = new GameObject("CutHost");
            UICut uiCut = host.AddComponent<UICut>();
            // uiCut is passed as self through `...`. The cut object is still active at 0.25 s and
            // inactive by 0.35 s.
            LuaTest.Eval("(...):Tween(0.1, 0.1, false, 0.1)", uiCut);
            Frames.RunFor(0.25f);
            Assert.True(cut.activeSelf);
            Frames.RunFor(0.1f);
            Assert.False(cut.activeSelf);
            GameObject.Destroy(host);
            GameObject.Destroy(cut);
            Frames.Step();
        }

        [Fact]
        public void PositionAnimationFromLuaCallsBackWhenTheTweenEnds()
        {
            GameObject go = new GameObject("LuaMover");
            PositionAnimation animation = go.AddComponent<PositionAnimation>();
            // pa.m_Ease = pa.m_Ease reads the field and writes it back through the binding. Play
            // takes a Lua function as the completion callback. It bumps the global MoverDone so
            // the test can count the calls.
            object[] r = LuaTest.Eval(@"(function(pa)
                pa.Duration = 0.2
                pa.EndPos = { x = 1, y = 2, z = 3 }
                pa.m_Ease = pa.m_Ease
                pa:Play(function() MoverDone = (MoverDone or 0) + 1 end)
                return pa.EndPos.y, pa.AutoPlay
            end)(...)", animation);
            Assert.Equal(2.0, r[0]);
            Assert.Equal(false, r[1]);
            // After 0.3 s the 0.2 s tween is over. The local position sits on EndPos and the
            // callback has run exactly once.
            Frames.RunFor(0.3f);
            Assert.Equal(new Vector3(1, 2, 3), go.transform.localPosition);
            Assert.Equal(1.0, LuaTest.Eval("MoverDone")[0]);
            // A number where a function is expected makes Play fail inside pcall.
            Assert.Equal(false, LuaTest.Eval("pcall(function(pa) pa:Play(1) end, ...)", animation)[0]);
            GameObject.Destroy(go);
            Frames.Step();
        }

        [Fact]
        public void ShaderPropertyFromLua()
        {
            GameObject go = new GameObject("LuaShader");
            ShaderProperty shader = go.AddComponent<ShaderProperty>();
            Material material = new Material();
            object[] r = LuaTest.Eval(@"(function(sp, m)
                sp.material = m
                sp:SetNum(2.9)
                sp.MaxTime = 0.5
                return sp.Num, sp.material, pcall(sp.SetNum, sp, 'x')
            end)(...)", shader, material);
            // SetNum(2.9) leaves Num at 2, and a string argument is rejected through pcall.
            Assert.Equal(2, shader.Num);
            Assert.Equal(0.5f, shader.MaxTime);
            Assert.Same(material, r[1]);
            Assert.Equal(false, r[2]);
            GameObject.Destroy(go);
            Frames.Step();
        }

        [Fact]
        public void SingletonResourceManagerFromLua()
        {
            // New() gives a separate SingletonObject rather than the shared instance, and
            // assigning Instance from Lua fails.
            object[] r = LuaTest.Eval(@"SingletonObject_ResourceManager.Instance, SingletonObject_ResourceManager.New(),
                pcall(function() SingletonObject_ResourceManager.Instance = 1 end)");
            Assert.Same(SingletonObject<ResourceManager>.Instance, r[0]);
            Assert.IsType<SingletonObject<ResourceManager>>(r[1]);
            Assert.Equal(false, r[2]);
        }

        [Fact]
        public void SpriteAnimationFromLua()
        {
            GameObject go = new GameObject("LuaFrames");
            Image image = go.AddComponent<Image>();
            SpriteAnimation frames = go.AddComponent<SpriteAnimation>();
            Sprite first = ResourceManager.LoadSpriteFromResources("face", "face1_1_01");
            Sprite second = ResourceManager.LoadSpriteFromResources("face", "face1_1_02");
            LuaTest.Eval(@"(function(sa, a, b)
                sa.frames = { a, b }
                sa.fps = 10
                sa.isLoop = true
            end)(...)", frames, first, second);
            Frames.Step();
            // Play shows the first sprite immediately.
            LuaTest.Eval("(...):Play()", frames);
            Assert.Same(first, image.sprite);
            // At fps 10 each sprite lasts 0.1 s, so 0.15 s in, the second sprite is shown.
            Frames.RunFor(0.15f);
            Assert.Same(second, image.sprite);
            Assert.Equal(true, LuaTest.Eval("(...).isStart", frames)[0]);
            // The frames array keeps C# zero-based indexing in Lua: Length is 2 and frames[1] is
            // the second sprite, not the first.
            object[] read = LuaTest.Eval("(...).frames.Length, (...).frames[1]", frames);
            Assert.Equal(2.0, read[0]);
            Assert.Same(second, read[1]);
            // Assigning a string to the numeric fps fails.
            Assert.Equal(false, LuaTest.Eval("pcall(function(sa) sa.fps = 'fast' end, ...)", frames)[0]);
            GameObject.Destroy(go);
            Frames.Step();
        }
    }
}
