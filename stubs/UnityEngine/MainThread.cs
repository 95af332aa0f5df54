// Stand-in for the Unity engine (headless): the main thread's task scheduler. Frames and host calls run as tasks on it, so a
// continuation that the game schedules (Task.ContinueWith) runs on the main thread, at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class MainThread : TaskScheduler
    {
        static readonly MainThread s_scheduler = new MainThread();
        readonly List<Task> m_queue = new List<Task>();
        int m_threadId = -1;

        internal static void Run(Action action)
        {
            s_scheduler.m_threadId = Environment.CurrentManagedThreadId;
            s_scheduler.Drain();
            var task = new Task(action);
            task.RunSynchronously(s_scheduler);
            if (task.IsFaulted) ExceptionDispatchInfo.Throw(task.Exception.InnerException);
        }

        internal static void Clear()
        {
            lock (s_scheduler.m_queue) s_scheduler.m_queue.Clear();
        }

        void Drain()
        {
            Task[] tasks;
            lock (m_queue) { tasks = m_queue.ToArray(); m_queue.Clear(); }
            foreach (Task task in tasks)
            {
                TryExecuteTask(task);
                if (task.IsFaulted) Debug.Log(task.Exception.InnerException.GetType().Name + ": " + task.Exception.InnerException.Message);
            }
        }

        protected override void QueueTask(Task task)
        {
            lock (m_queue) m_queue.Add(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return Environment.CurrentManagedThreadId == m_threadId && !taskWasPreviouslyQueued && TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (m_queue) return m_queue.ToArray();
        }
    }
}
