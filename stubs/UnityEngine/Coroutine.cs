// Stand-in for UnityEngine's coroutines and yield instructions (the engine cannot be had here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// EngineHost steps coroutines in its fixed, update and end-of-frame phases. Each coroutine
    /// keeps a stack of nested IEnumerators and remembers what its last yielded value waits for,
    /// and its first step runs at once inside Start.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 before isDone and 1 after it. Unity's AsyncOperation.progress
        /// rises through values in between while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Routine, Custom, Async }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait wait;
        float until;
        Coroutine waitingOn;
        IEnumerator custom;
        AsyncOperation async;
        internal bool finished;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(owner, routine, methodName);
            if (routine == null) { c.finished = true; return c; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.finished = true;
                return c;
            }
            owner.coroutines.Add(c);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        bool Ready(int phase)
        {
            switch (wait)
            {
                case Wait.NextFrame: return phase == EngineHost.PhaseUpdate;
                case Wait.Seconds: return phase == EngineHost.PhaseUpdate && Time.time >= until;
                case Wait.EndOfFrame: return phase == EngineHost.PhaseEndOfFrame;
                case Wait.FixedUpdate: return phase == EngineHost.PhaseFixed;
                case Wait.Routine: return phase == EngineHost.PhaseUpdate && waitingOn.finished;
                case Wait.Custom: return phase == EngineHost.PhaseUpdate && !custom.MoveNext();
                case Wait.Async: return phase == EngineHost.PhaseUpdate && async.isDone;
            }
            return false;
        }

        // Resumes the coroutine when what it waits for has come in this phase of the frame.
        internal void Resume(int phase)
        {
            if (finished) return;
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy) { Stop(); return; }
            if (Ready(phase)) Step();
        }

        void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { EngineHost.ReportException(e, owner, methodName ?? "coroutine"); Stop(); return; }
                if (finished) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds ws) { wait = Wait.Seconds; until = Time.time + ws.seconds; }
                else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) wait = Wait.FixedUpdate;
                else if (y is Coroutine co) { wait = Wait.Routine; waitingOn = co; }
                else if (y is AsyncOperation ao) { wait = Wait.Async; async = ao; }
                else if (y is CustomYieldInstruction) { wait = Wait.Custom; custom = (IEnumerator)y; }
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                else wait = Wait.NextFrame;
                return;
            }
            Stop();
        }
    }
}
