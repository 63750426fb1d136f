/*
 * Times named sections of code and writes the elapsed seconds to the Unity console. Begin starts a
 * Stopwatch, wraps it with its name in a DWatch and keeps it in a static list; either End overload
 * stops it, logs it and takes it off that list. Lookup by name returns the first matching entry in
 * insertion order.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;


public class DWatch
{
    public string Name
    {
        get;
        set;
    }

    public Stopwatch Stopwatch
    {
        get;
        set;
    }


    /// <summary>
    /// Stops the clock only if it is running, so calling it again logs the same elapsed time;
    /// returns the instance for chaining.
    /// </summary>
    public DWatch Stop(string desc = "")
    {
        if (Stopwatch != null)
        {
            if (Stopwatch.IsRunning)
                Stopwatch.Stop();
            Debug.Log(this.ToString() + "!!\n Total:" + desc);
        }
        else
        {
            Debug.Log("");
        }
        return this;
    }

    public override string ToString()
    {
        if (Stopwatch != null)
        {
            return string.Format("End of the execute M[<color=green>{0}</color>],total time spent T[<color=red>{1}</color>]", Name, Stopwatch.Elapsed.TotalSeconds);
        }
        return "error: the Stopwatch is null";
    }
}




public class DebugWatch
{
    static List<DWatch> currentDWatchs = new List<DWatch>();


    public static DWatch Begin(string Name, string CusDesc = "")
    {
        Stopwatch watch = new Stopwatch();
        DWatch dWatch = new DWatch()
        { Name = Name, Stopwatch = watch };
        watch.Start();
        currentDWatchs.Add(dWatch);
        return dWatch;
    }

    public static void End(string name, string desc = "")
    {
        DWatch dwatch = GetDwatchByName(name);
        if (dwatch != null)
        {
            dwatch.Stop(desc);
        }
        // Runs even when no match was found; removing null leaves the list unchanged.
        Remove(dwatch);
    }

    public static void End(DWatch dw)
    {
        if (dw != null)
        {
            Debug.Log(dw.ToString());
            dw.Stop();
            // Matches by reference, so only this exact instance is removed.
            DWatch dwatch = currentDWatchs.Find(s => s == dw);
            if (dwatch != null)
            {
                currentDWatchs.Remove(dwatch);
            }
        }

    }

    static void Remove(DWatch dw)
    {
        if (currentDWatchs.Remove(dw))
        { }
    }

    static DWatch GetDwatchByName(string name)
    {
        if (currentDWatchs != null)
            return currentDWatchs.Find(s => s.Name == name);
        return null;
    }

}
