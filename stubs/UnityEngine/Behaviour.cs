// Stand-in for Unity's Behaviour and MonoBehaviour (not Unity): enabled flag, coroutines,
// Invoke, yield instructions and the inspector attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Behaviour and MonoBehaviour on top of the Host. Setting enabled goes through
    /// Host.Refresh. Coroutines and Invoke calls sit in Host lists, and Host.Frame advances them on
    /// its fixed simulated clock. A coroutine runs at once up to its first yield, then resumes no
    /// earlier than a later frame.
    /// </summary>
    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (go != null) Host.Refresh(go, false); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, root = routine };
            co.stack.Push(routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(IEnumerator routine) => Host.coroutines.RemoveAll(c => c.owner == this && c.root == routine && c.Stop());
        public void StopCoroutine(Coroutine routine) => Host.coroutines.RemoveAll(c => c == routine && c.Stop());
        // Unity stops by name only coroutines started by name (StartCoroutine(string)); the scripts
        // start none that way, so there is nothing to match here.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.owner == this && c.Stop());

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Pending(this, methodName, Time.time + time, Time.frameCount));
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;

        internal bool Stop() { done = true; return true; }

        internal bool Ready()
        {
            if (done || Time.frameCount <= frame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= until;
                case WWW w: w.Wait(); return true;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested inside it.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds s) until = Time.time + s.seconds;
                return;
            }
            Host.coroutines.Remove(this);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub takes one required type. Unity's RequireComponent also has constructors taking
        /// two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
