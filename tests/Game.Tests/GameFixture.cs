using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameCommon;
using GameLogic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the program for all tests: the login-server stand-in in this process, reached
    /// through the proxy settings and trusted through SSL_CERT_FILE as the README's start does, and
    /// the Launcher started as the example starts it.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public static LoginServer.Server Server;

        public GameFixture()
        {
            Server = LoginServer.Server.Start(0);
            // The run's SSL_CERT_FILE (test.runsettings) is where the client reads the CAs it trusts.
            File.WriteAllText(Environment.GetEnvironmentVariable("SSL_CERT_FILE"), Server.CaPem);
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + Server.Port);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
            new GameObject("Launcher").AddComponent<Launcher>();
            Frames.RunFor(4);
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public static class LuaTest
    {
        /// <summary>Evaluates Lua expressions in the program's Lua state.</summary>
        public static object[] Eval(string expressions, params object[] args)
        {
            UnityDLL.LuaCustom.Lua.lua.DoString("function TestEval(...) return " + expressions + " end");
            return UnityDLL.LuaCustom.Lua.Call("TestEval", args);
        }

        public static int Handoff(string name)
        {
            return Convert.ToInt32(Eval("Handoff." + name)[0]);
        }
    }

    public static class Device
    {
        /// <summary>The calls that reached the device bridge so far.</summary>
        public static AndroidJavaCall[] Calls()
        {
            lock (AndroidJavaObject.Calls)
                return AndroidJavaObject.Calls.ToArray();
        }

        public static AndroidJavaCall Last(string method)
        {
            return Array.FindLast(Calls(), c => c.Method == method);
        }
    }

    /// <summary>
    /// Picks a platform and channel entry of the build config and lets the Launcher create its SDK,
    /// as a channel build starts; disposing goes back to the Windows entry.
    /// </summary>
    public sealed class UseChannel : IDisposable
    {
        public readonly ISDKPlatform SDK;

        public UseChannel(EOnlineVersionType channel, EPlatFormSelect platform = EPlatFormSelect.Android)
        {
            BuildConfig.Instance.PlatformSelect = platform;
            BuildConfig.Instance.OnlineVersionType = channel;
            Launcher.Instance.CreateSDK();
            SDK = NotificationManager.Get().CurrentSDK;
        }

        /// <summary>Sends a message to NotificationManager as the device does.</summary>
        public static void Send(string method, string value)
        {
            GameObject.Find("NotificationManager").SendMessage(method, value);
        }

        public void Dispose()
        {
            BuildConfig.Instance.PlatformSelect = EPlatFormSelect.Windows;
            BuildConfig.Instance.OnlineVersionType = EOnlineVersionType.General;
            Launcher.Instance.CreateSDK();
        }
    }

    public static class Frames
    {
        public const float Delta = 1f / 30;

        public static void Step(int count = 1)
        {
            for (int i = 0; i < count; i++)
                Engine.Step(Delta);
        }

        /// <summary>Steps game time forward by the given seconds.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
                Engine.Step(Delta);
        }

        /// <summary>Steps frames until done() holds or ten real seconds pass (for work on other threads).</summary>
        public static bool RunUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > 10)
                    return false;
                Engine.Step(Delta);
                Thread.Sleep(2);
            }
            return true;
        }
    }
}
