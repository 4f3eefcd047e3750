// A stand-in for the Unity engine, written for running this project's scripts off Unity: coroutines and the things they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines resume only when EngineHost.Tick calls Coroutines.Run: after Update, and for
    /// WaitForEndOfFrame after LateUpdate because nothing is rendered, where Unity waits until
    /// rendering is done.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool mDone;
        public virtual bool isDone { get { return mDone; } internal set { mDone = value; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal string mMethod;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mResumeAt;
        internal int mFrame;
        internal bool mDone;
    }

    static class Coroutines
    {
        static readonly List<Coroutine> sAll = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { mOwner = owner, mMethod = method };
            c.mStack.Push(routine);
            sAll.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in sAll)
                if (c.mOwner == (object)owner && match(c)) c.mDone = true;
        }

        // Resumes the coroutines whose wait is over; the end-of-frame pass resumes only those waiting for WaitForEndOfFrame.
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (c.mDone || c.mOwner.mDestroyed) { c.mDone = true; continue; }
                if ((c.mWait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && c.mFrame == Time.frameCount) continue;
                if (Ready(c)) Step(c);
            }
            sAll.RemoveAll(c => c.mDone);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.mWait;
            if (w is WaitForSeconds) return Time.time >= c.mResumeAt;
            if (w is Coroutine) return ((Coroutine)w).mDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return true;
        }

        static void Step(Coroutine c)
        {
            c.mFrame = Time.frameCount;
            while (!c.mDone)
            {
                IEnumerator top = c.mStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.mDone = true;
                    return;
                }
                if (!moved)
                {
                    c.mStack.Pop();
                    if (c.mStack.Count == 0) c.mDone = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction))
                {
                    c.mStack.Push((IEnumerator)cur);
                    continue;
                }
                c.mWait = cur;
                if (cur is WaitForSeconds) c.mResumeAt = Time.time + ((WaitForSeconds)cur).mSeconds;
                return;
            }
        }
    }
}
