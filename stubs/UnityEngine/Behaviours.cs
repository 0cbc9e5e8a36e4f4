// Stand-in for the Unity engine's Behaviour and MonoBehaviour, with coroutines and Invoke: the
// engine's messages (Awake, OnEnable, Start, Update, OnDisable and others) are found by name,
// public or private, and sent as EngineLoop steps the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnEnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }

        internal virtual void OnEnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // As in the engine, a coroutine can't start on an inactive object.
            if (!gameObject.activeInHierarchy)
            {
                // This stub logs a plain message, where Unity logs this as an error.
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in EngineLoop.coroutines.Where(c => c.owner == this && c.routine == routine).ToArray())
            {
                coroutine.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invocations.Add(new EngineLoop.Invocation(this, methodName, EngineLoop.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.invocations.RemoveAll(i => i.owner == this && i.methodName == methodName);
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.behaviours.Add(this);
                Send("Awake");
            }
            if (isActiveAndEnabled)
            {
                Enable();
            }
        }

        internal void Deactivate()
        {
            if (awoken && enabled)
            {
                Send("OnDisable");
            }
            // Deactivating an object stops its coroutines, as in the engine.
            foreach (Coroutine coroutine in EngineLoop.coroutines.Where(c => c.owner == this).ToArray())
            {
                coroutine.Stop();
            }
        }

        internal override void OnEnabledChanged()
        {
            if (awoken && gameObject.activeInHierarchy)
            {
                if (enabled)
                {
                    Enable();
                }
                else
                {
                    Send("OnDisable");
                }
            }
        }

        void Enable()
        {
            Send("OnEnable");
            if (!started)
            {
                EngineLoop.pendingStarts.Add(this);
            }
        }

        /// <summary>
        /// Calls the message if this behaviour's class or a base class declares it; an IEnumerator
        /// that it hands back runs as a coroutine, as an IEnumerator Start does in the engine.
        /// </summary>
        internal void Send(string methodName, object value = null)
        {
            MethodInfo method = FindMessage(GetType(), methodName);
            if (method == null)
            {
                return;
            }
            object result;
            try
            {
                result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the message is rethrown to whoever drove the frame, so
                // the rest of that frame is skipped; Unity logs an exception from a message and
                // goes on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        static MethodInfo FindMessage(System.Type type, string methodName)
        {
            if (!messages.TryGetValue((type, methodName), out MethodInfo found))
            {
                for (System.Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                messages[(type, methodName)] = found;
            }
            return found;
        }
    }

    /// <summary>
    /// A running coroutine; it resumes when what it last yielded is over: null for the next
    /// frame, WaitForSeconds, or WaitForEndOfFrame.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool waitsForEndOfFrame;
        internal int resumeFrame;
        internal double resumeTime;
        bool stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsReady(bool atEndOfFrame)
        {
            return !stopped && waitsForEndOfFrame == atEndOfFrame && resumeFrame <= EngineLoop.frame && resumeTime <= EngineLoop.time;
        }

        internal void MoveNext()
        {
            if (!routine.MoveNext())
            {
                Stop();
                return;
            }
            object yielded = routine.Current;
            waitsForEndOfFrame = yielded is WaitForEndOfFrame;
            resumeFrame = EngineLoop.frame + (waitsForEndOfFrame && !EngineLoop.isAtEndOfFrame ? 0 : 1);
            // Any other yielded value, such as the Coroutine that StartCoroutine returns, resumes
            // on the next frame in this stub, where Unity waits for that coroutine to finish.
            resumeTime = yielded is WaitForSeconds wait ? EngineLoop.time + wait.seconds : 0;
        }

        internal void Stop()
        {
            stopped = true;
            EngineLoop.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
