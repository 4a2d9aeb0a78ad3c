// Stand-in for the engine's player loop: the host's entry that enters and leaves play mode and
// advances one frame (Start, FixedUpdate, the physics step, Update, due Invokes and coroutines,
// LateUpdate), with the frame's touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        const double Epsilon = 1e-6;

        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int frame;
            internal double until;
        }

        sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        public static void EnterPlayMode() => Application.isPlaying = true;

        public static void ExitPlayMode() => Application.isPlaying = false;

        /// <summary>Advances one frame of <paramref name="deltaTime"/> seconds; the touches last for this frame.</summary>
        public static void Frame(float deltaTime, params Touch[] touches)
        {
            // The engine runs FixedUpdate zero or more times a frame at a fixed step; this stub
            // runs it once a frame and makes fixedDeltaTime equal the frame's deltaTime.
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Time.now += deltaTime;
            Time.frameCount++;
            Input.touches = touches;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                if (!behaviour.Active) continue;
                behaviour.started = true;
                if (behaviour.Send("Start") is IEnumerator routine) ((MonoBehaviour)behaviour).StartCoroutine(routine);
            }
            Send("FixedUpdate");
            Rigidbody2D.Step(deltaTime);
            Send("Update");
            foreach (var pending in invokes.Where(i => i.due <= Time.now + Epsilon).OrderBy(i => i.due).ToArray())
            {
                invokes.Remove(pending);
                if (pending.owner) pending.owner.Send(pending.method);
            }
            foreach (var routine in routines.ToArray())
                if (routine.until > 0 ? routine.until <= Time.now + Epsilon : routine.frame < Time.frameCount)
                    Advance(routine);
            Send("LateUpdate");
            Input.touches = Array.Empty<Touch>();
        }

        static Behaviour[] Behaviours() => Object.FindObjectsOfType(typeof(Behaviour)).Cast<Behaviour>().ToArray();

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.started && behaviour.Active) behaviour.Send(message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next yield, or ends it with its owner.</summary>
        static void Advance(Routine routine)
        {
            if (!routine.owner || !routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount;
            // Any yield other than WaitForSeconds waits one frame here, even a Coroutine from
            // StartCoroutine, which the engine would wait on until it ends.
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.now + delay });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && i.method == method);
    }
}
