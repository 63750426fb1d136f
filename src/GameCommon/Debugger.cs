/*
 * Wraps Unity console logging with three static switches, one per severity. Each message gets the
 * local time in brackets as a prefix and is then formatted with the given arguments.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace GameCommon
{
    public class Debugger
    {
        #region 启用一级调试
        public static bool EnableLog = true;

        #region 启用二级调试
        public static bool EnableLogWarning = true;

        public static bool EnableLogError = true;

        #endregion

        #endregion

        /// <summary>
        /// The whole prefixed text goes through string.Format even when no arguments are given, so
        /// literal braces in log must be doubled.
        /// </summary>
        public static void Log(string log, params object[] objs)
        {
            if (EnableLog)
                UnityEngine.Debug.Log(string.Format("[" + DateTime.Now.ToString() + "] " + log, objs));
        }

        public static void LogWarning(string log, params object[] objs)
        {
            if (EnableLogWarning)
                UnityEngine.Debug.LogWarning(string.Format("[" + DateTime.Now.ToString() + "] " + log, objs));
        }

        public static void LogError(string log, params object[] objs)
        {
            if (EnableLogError)
                UnityEngine.Debug.LogError(string.Format("[" + DateTime.Now.ToString() + "] " + log, objs));
        }
    }
}
