using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Runs actions after a delay, a given number of times, on its own GameObject's Update.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        private class Timer
        {
            public float interval;
            public float next;
            public Action callback;
            public int count;
        }

        private List<Timer> timers = new List<Timer>();

        private static TimerManager _instance;
        public static TimerManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("TimerManager");
                    _instance = go.AddComponent<TimerManager>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Calls callback every interval seconds, count times (0 or less: until the run ends).
        /// </summary>
        public void CreateTimer(int id, float interval, Action callback, int count)
        {
            timers.Add(new Timer { interval = interval, next = Time.time + interval, callback = callback, count = count });
        }

        void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (Time.time < timer.next)
                    continue;
                timer.next += timer.interval;
                if (timer.count > 0 && --timer.count == 0)
                    timers.Remove(timer);
                timer.callback();
            }
        }
    }
}
