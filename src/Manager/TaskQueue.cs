/*
 * Collects Lua functions and runs them in order, one per frame, in a coroutine started on
 * Launcher. After each call it updates the loading bar, and it empties the list once all have run.
 */
using GameCommon;
using GameLogic;
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Manager
{
    /// <summary>
    /// 任务队列
    /// </summary>
    public class TaskQueue : SingletonObject<TaskQueue>
    {
        private List<LuaFunction> tasks = new List<LuaFunction>();

        public List<LuaFunction> Tasks { get { return tasks; } }

        public void AddTask(LuaFunction func)
        {
            tasks.Add(func);
        }

        public void Clear()
        {
            tasks.Clear();
        }

        /// <summary>
        /// 开始执行任务
        /// </summary>
        public void Load()
        {
            Launcher.Instance.StartCoroutine(DoLoad());
        }

        private IEnumerator DoLoad()
        {
            // tasks.Count is read on each pass, so tasks added during the run are also called.
            // With 4 tasks the progress shown is 0.25, 0.5, 0.75 and 1.
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].Call();
                UnityDLL.GameLogic.BYComponent.UILoading.Show((float)(i + 1) / tasks.Count, "载入中 ");
                // Waiting a frame here lets the loading bar redraw between calls.
                yield return null;
            }
            tasks.Clear();
        }

    }

}
