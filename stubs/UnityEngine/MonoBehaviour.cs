// Stand-in for the game engine's MonoBehaviour and its coroutines: StartCoroutine steps an IEnumerator now and then once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Yielded from a coroutine: resumes it once Time.time has moved on by the given seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>Yielded from a coroutine: resumes it at the end of the current frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame()
        {
        }
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_lastFrame = -1;

        // What the coroutine waits for.
        internal float m_waitUntilTime = -1f;
        internal WWW m_waitWww;
        internal Coroutine m_waitCoroutine;
        internal AsyncOperation m_waitOperation;
        internal bool m_waitEndOfFrame;

        internal Coroutine()
        {
        }

        internal bool IsReady()
        {
            if (m_waitUntilTime >= 0f && Time.time < m_waitUntilTime)
                return false;
            if (m_waitWww != null && !m_waitWww.isDone)
                return false;
            if (m_waitCoroutine != null && !m_waitCoroutine.m_done)
                return false;
            if (m_waitOperation != null && !m_waitOperation.isDone)
                return false;
            return true;
        }

        /// <summary>Runs the routine up to its next yield (running nested IEnumerators inline).</summary>
        internal void Step()
        {
            m_lastFrame = Time.frameCount;
            m_waitUntilTime = -1f;
            m_waitWww = null;
            m_waitCoroutine = null;
            m_waitOperation = null;
            m_waitEndOfFrame = false;

            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    Finish();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EnginePlayer.ReportException(e);
                    Finish();
                    return;
                }
                if (m_done)
                    return;
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }

                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    m_stack.Push(nested);
                    continue;
                }
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                    m_waitUntilTime = Time.time + seconds.m_seconds;
                else if (yielded is WWW)
                    m_waitWww = (WWW)yielded;
                else if (yielded is Coroutine)
                    m_waitCoroutine = (Coroutine)yielded;
                else if (yielded is AsyncOperation)
                    m_waitOperation = (AsyncOperation)yielded;
                else if (yielded is WaitForEndOfFrame)
                    m_waitEndOfFrame = true;
                return;
            }
        }

        internal void Finish()
        {
            m_done = true;
            m_stack.Clear();
            if (m_owner != null)
                m_owner.m_coroutines.Remove(this);
            Scene.s_coroutines.Remove(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public MonoBehaviour()
        {
        }

        /// <summary>
        /// Runs the routine to its first yield now, then steps it once per frame (see Coroutine).
        /// Like the engine, refuses (with an error message) when the object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        /// <summary>Starts the method of that name (any visibility) that returns an IEnumerator.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                EnginePlayer.ReportException(e.InnerException ?? e);
                return null;
            }
            return StartCoroutineNamed(routine, methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = this;
            coroutine.m_routine = routine;
            coroutine.m_methodName = methodName;
            if (IsNullLike(this) || m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                coroutine.m_done = true;
                return coroutine;
            }
            coroutine.m_stack.Push(routine);
            m_coroutines.Add(coroutine);
            Scene.s_coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (c.m_methodName == methodName)
                    c.Finish();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (ReferenceEquals(c.m_routine, routine))
                    c.Finish();
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_owner, this))
                routine.Finish();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray())
                c.Finish();
        }
    }
}
