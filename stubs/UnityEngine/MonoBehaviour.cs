// Stand-in for Unity's UnityEngine.MonoBehaviour and its coroutines (Coroutine, WaitForEndOfFrame,
// WaitForSeconds); the frames that resume them are run by Player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>Runs the routine at once up to its first yield; Player resumes it in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Player.coroutines.Add(c);
            Player.Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            Player.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        /// <summary>Ended by an exception or stopped: whoever waits on it ends too.</summary>
        internal bool failed;
        internal object waitFor;
        internal int yieldFrame;
        internal int yieldTick;
        internal double resumeTime;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
