/*
 * Queues callbacks with an optional argument and runs them all in FIFO order whenever OnUpdate is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class TaskManager : SingletonObject<TaskManager>
    {
        public Queue<Task> tasks = new Queue<Task>();

        public class Task
        {
            public Action<object> callback;
            public object param;

            public Task()
            {

            }

            public Task(Action<object> callback)
            {
                this.callback = callback;
            }

            public Task(Action<object> callback, object param)
            {
                this.callback = callback;
                this.param = param;
            }

            public void Call()
            {
                if (callback != null)
                    callback(param);
            }
        }

        public void AddTask(Task task)
        {
            // Null tasks are dropped here. A task with a null callback is still queued, but its
            // Call does nothing.
            if (task == null)
                return;
            tasks.Enqueue(task);
        }

        public void OnUpdate()
        {
            if (tasks.Count > 0)
            {
                // The loop rechecks Count, so tasks added by a running callback also run in this
                // same drain.
                while (tasks.Count > 0)
                {
                    Task task = tasks.Dequeue();
                    task.Call();
                }
            }
        }
    }
}
