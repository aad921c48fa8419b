using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Handle of a running coroutine, kept by the callers to stop it.
    /// </summary>
    public interface ITask
    {
    }

    /// <summary>
    /// Yield instruction: <c>yield return new _Wait(s)</c> resumes after s seconds of Time.deltaTime.
    /// </summary>
    public class _Wait
    {
        public float mSeconds;

        public _Wait(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// <summary>
    /// Coroutine runner, stepped once a frame by UMain.Update. A task runs at once up to its first
    /// yield; then null waits a frame, a _Wait waits its seconds, a yielded IEnumerator runs nested.
    /// </summary>
    public class TaskManager
    {
        private static TaskManager mInstance;
        public static TaskManager inst { get { if (mInstance == null) mInstance = new TaskManager(); return mInstance; } }

        private List<SimpleTask> mTasks = new List<SimpleTask>();

        private class SimpleTask : ITask
        {
            public Stack<IEnumerator> mStack = new Stack<IEnumerator>();
            public float mWait;//seconds of the current _Wait
            public float mWaited;
            public bool mDone;

            public void Step(float dt)
            {
                mWaited += dt;
                if (mWaited < mWait)
                    return;
                while (mStack.Count > 0)
                {
                    IEnumerator e = mStack.Peek();
                    bool more = e.MoveNext();
                    if (mDone)
                        return;
                    if (!more)
                    {
                        mStack.Pop();
                        continue;
                    }
                    if (e.Current is IEnumerator nested)
                    {
                        mStack.Push(nested);
                        continue;
                    }
                    mWait = e.Current is _Wait w ? w.mSeconds : 0;
                    mWaited = 0;
                    return;
                }
                mDone = true;
            }
        }

        public ITask RunSimpleTask(IEnumerator routine, uint u = 0)
        {
            SimpleTask task = new SimpleTask();
            task.mStack.Push(routine);
            task.Step(0);
            if (!task.mDone)
                mTasks.Add(task);
            return task;
        }

        public void StopTask(ITask task)
        {
            SimpleTask t = task as SimpleTask;
            if (t == null)
                return;
            t.mDone = true;
            mTasks.Remove(t);
        }

        public void Update()
        {
            foreach (SimpleTask task in mTasks.ToArray())
            {
                if (!task.mDone)
                    task.Step(Time.deltaTime);
            }
            mTasks.RemoveAll(t => t.mDone);
        }
    }
}
