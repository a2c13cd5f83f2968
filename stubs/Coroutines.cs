// Stand-in for the Unity engine's coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame and their
// scheduling): a plain replacement so the game's scripts run; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Resumes the coroutine once that many seconds of scaled time have passed.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after every Update and coroutine.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        internal int yieldFrame;
        internal double resumeTime = double.NegativeInfinity;
        internal bool waitEndOfFrame;
        internal int endOfFrameFrame;

        internal Coroutine()
        {
        }
    }

    public static partial class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static bool _inEndOfFrame;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("StartCoroutine: routine is null");
            }
            GameObject go = owner.gameObjectField;
            if (owner.destroyed || go is null || !go.isLive || !go.activeInHierarchy)
            {
                // An owner whose object is inactive gets null here and nothing is logged; Unity
                // also declines to start the coroutine, but it logs an error saying the game
                // object is inactive.
                return null;
            }
            Coroutine coroutine = new Coroutine();
            coroutine.owner = owner;
            coroutine.root = routine;
            coroutine.methodName = methodName;
            coroutine.stack.Add(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (!coroutine.done && ReferenceEquals(coroutine.owner, owner) && match(coroutine))
                {
                    coroutine.done = true;
                }
            }
        }

        /// <summary>Runs the coroutine to its next yield and records what that yield waits for.</summary>
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack[coroutine.stack.Count - 1];
                bool moved;
                gameDepth++;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    coroutine.done = true;
                    return;
                }
                finally
                {
                    gameDepth--;
                }
                if (coroutine.done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.RemoveAt(coroutine.stack.Count - 1);
                    if (coroutine.stack.Count == 0)
                    {
                        coroutine.done = true;
                    }
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    coroutine.stack.Add(nested);
                    continue;
                }
                // Any other yielded value resumes the coroutine on the next frame here, and that
                // includes a yielded Coroutine. Unity instead holds a coroutine that yields a
                // Coroutine until that one finishes.
                coroutine.yieldFrame = frameCount;
                coroutine.resumeTime = double.NegativeInfinity;
                coroutine.waitEndOfFrame = false;
                if (yielded is WaitForSeconds wait)
                {
                    coroutine.resumeTime = time + wait.seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    coroutine.waitEndOfFrame = true;
                    coroutine.endOfFrameFrame = _inEndOfFrame ? frameCount + 1 : frameCount;
                }
                return;
            }
        }

        /// <summary>The coroutine phase of a frame (after Update), or its end-of-frame phase.</summary>
        private static void ResumeCoroutines(bool endOfFrame)
        {
            _inEndOfFrame = endOfFrame;
            try
            {
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.done)
                    {
                        continue;
                    }
                    if (endOfFrame)
                    {
                        if (coroutine.waitEndOfFrame && frameCount >= coroutine.endOfFrameFrame)
                        {
                            coroutine.waitEndOfFrame = false;
                            Step(coroutine);
                        }
                        continue;
                    }
                    if (coroutine.waitEndOfFrame)
                    {
                        continue;
                    }
                    if (frameCount > coroutine.yieldFrame && time >= coroutine.resumeTime - TimeTolerance)
                    {
                        Step(coroutine);
                    }
                }
            }
            finally
            {
                _inEndOfFrame = false;
            }
        }
    }
}
