// Stand-in for the Unity engine's player loop and clock (Time). The engine isn't here, so the
// host (the example, the tests) drives the frames itself: EngineLoop.Run advances time frame by
// frame, and EngineLoop.Reset clears the loaded scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string methodName;
            internal readonly double dueTime;

            internal Invocation(MonoBehaviour owner, string methodName, double dueTime)
            {
                this.owner = owner;
                this.methodName = methodName;
                this.dueTime = dueTime;
            }
        }

        /// <summary>
        /// Every frame lasts this long.
        /// </summary>
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static int frame;
        internal static double time;
        internal static bool isAtEndOfFrame;

        /// <summary>
        /// Runs frames until the given seconds have passed, one frame at the least. Each frame:
        /// Start for the behaviours that haven't started, Update, the Invoke calls that are due,
        /// the coroutines that are due, then those waiting for the end of the frame.
        /// </summary>
        public static void Run(float seconds = 0f)
        {
            int frames = System.Math.Max(1, (int)System.Math.Ceiling(seconds / frameTime - 0.001));
            for (int i = 0; i < frames; i++)
            {
                frame++;
                time = frame * 0.02;
                while (pendingStarts.Count > 0)
                {
                    MonoBehaviour[] starting = pendingStarts.ToArray();
                    pendingStarts.Clear();
                    foreach (MonoBehaviour behaviour in starting.Where(b => !b.started && !b.isDestroyed && b.isActiveAndEnabled))
                    {
                        behaviour.started = true;
                        behaviour.Send("Start");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours.ToArray().Where(b => b.started && !b.isDestroyed && b.isActiveAndEnabled))
                {
                    behaviour.Send("Update");
                }
                foreach (Invocation due in invocations.Where(d => d.dueTime <= time + 1e-6).ToArray())
                {
                    // A call that an earlier one cancelled is skipped.
                    if (invocations.Remove(due) && !due.owner.isDestroyed)
                    {
                        due.owner.Send(due.methodName);
                    }
                }
                ResumeCoroutines(false);
                isAtEndOfFrame = true;
                ResumeCoroutines(true);
                isAtEndOfFrame = false;
            }
        }

        /// <summary>
        /// Destroys every object of the scene and sets the clock back to 0, for a new scene.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.isDestroyed = true;
                gameObject.components.ForEach(c => c.isDestroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            invocations.Clear();
            Debug.messages.Clear();
            frame = 0;
            time = 0;
        }

        static void ResumeCoroutines(bool atEndOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray().Where(c => c.IsReady(atEndOfFrame)))
            {
                coroutine.MoveNext();
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)EngineLoop.time; }
        }

        /// <summary>
        /// The host loads one scene at a time, so this is the time since EngineLoop.Reset.
        /// </summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)EngineLoop.time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.frameTime; }
        }
    }
}
