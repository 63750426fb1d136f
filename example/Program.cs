using System;
using System.Collections.Concurrent;
using System.Threading;
using GameCommon;
using GameLogic;
using UnityEngine;

/// <summary>
/// Does the engine's part of a run: makes the "Launcher" GameObject, steps the frame loop at 30
/// frames a second, and passes each line typed on standard input to a GameObject as the device
/// does: "RecLogin token:uid" goes to NotificationManager, "WebBrowserManager.RecMsg close" to the
/// named object. Ends on Application.Quit, or a few seconds after the end of input.
/// Options --platform and --channel pick the build config's entry, as a channel build's config does.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--platform")
                BuildConfig.Instance.PlatformSelect = (EPlatFormSelect)Enum.Parse(typeof(EPlatFormSelect), args[i + 1]);
            else if (args[i] == "--channel")
                BuildConfig.Instance.OnlineVersionType = (EOnlineVersionType)Enum.Parse(typeof(EOnlineVersionType), args[i + 1]);
        }

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
            inputEnded = true;
        }) { IsBackground = true }.Start();

        new GameObject("Launcher").AddComponent<Launcher>();

        float endTime = float.MaxValue;
        while (Engine.IsRunning && Time.time < endTime)
        {
            Engine.Step(1f / 30);
            string line;
            while (lines.TryDequeue(out line))
            {
                if (line.Trim().Length == 0)
                    continue;
                int space = line.IndexOf(' ');
                string target = space < 0 ? line : line.Substring(0, space);
                string value = space < 0 ? string.Empty : line.Substring(space + 1);
                string objectName = "NotificationManager";
                int dot = target.IndexOf('.');
                if (dot >= 0)
                {
                    objectName = target.Substring(0, dot);
                    target = target.Substring(dot + 1);
                }
                GameObject.Find(objectName).SendMessage(target, value);
            }
            if (inputEnded && lines.IsEmpty && endTime == float.MaxValue)
                endTime = Time.time + 5;
            Thread.Sleep(33);
        }
    }
}
