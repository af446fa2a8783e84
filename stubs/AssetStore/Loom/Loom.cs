// Stand-in for the community "Loom" threading helper: RunAsync runs work on a worker thread and
// QueueOnMainThread hands work back to the player loop. Loom puts itself on a GameObject of its own
// the first time RunAsync is called (on the main thread); a coroutine there runs the queued work on
// the next frame and lives while work is pending, so the player loop does not count as idle meanwhile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static Loom current;
    static readonly List<Action> queued = new List<Action>();
    /// <summary>Worker actions not yet finished; guarded by queued.</summary>
    static int running;
    bool draining;

    /// <summary>Runs action on a worker thread.</summary>
    public static void RunAsync(Action action)
    {
        if (current == null)
            current = new GameObject("Loom").AddComponent<Loom>();
        lock (queued)
            running++;
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                lock (queued)
                {
                    running--;
                    Monitor.PulseAll(queued);
                }
            }
        });
        if (!current.draining)
        {
            current.draining = true;
            current.StartCoroutine(current.Drain());
        }
    }

    /// <summary>Queues action to run on the main thread in the next frame.</summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (queued)
        {
            queued.Add(action);
            Monitor.PulseAll(queued);
        }
    }

    IEnumerator Drain()
    {
        while (true)
        {
            yield return 0;
            Action[] actions;
            lock (queued)
            {
                // Frames cost no time here: wait a little for the workers rather than spin through frames.
                if (queued.Count == 0 && running > 0)
                    Monitor.Wait(queued, 10);
                actions = queued.ToArray();
                queued.Clear();
                if (actions.Length == 0 && running == 0)
                    break;
            }
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        draining = false;
    }
}
