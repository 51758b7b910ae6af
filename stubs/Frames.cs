// Stand-in for Unity's player loop (not the engine): the host or a test calls Frames.Step or
// Frames.Run; each frame finishes a scene load asked for in the frame before, moves bodies, sends
// trigger messages, calls Start and Update and resumes coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
        public static float realtimeSinceStartup;
        internal static int frameCount;
    }

    public static class Frames
    {
        public const float Length = 1f / 60f;

        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = Length * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Length;
            SceneManagement.SceneManager.Finish();
            Physics2D.Step();
            MonoBehaviour[] live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.m_started && Runs(mb))
                {
                    mb.m_started = true;
                    mb.Send("Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_started && Runs(mb)) mb.Send("Update");
            }
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Coroutine co in mb.m_coroutines.ToArray())
                {
                    if (co.m_stopped || co.m_frame == Time.frameCount || Time.time < co.m_waitUntil) continue;
                    if (co.Resume()) mb.m_coroutines.Remove(co);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)System.Math.Round(seconds / Length); i++) Step();
        }

        // Destroys every object, kept ones too, and resets time: a fresh start for a test.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) Object.Destroy(go);
            Time.timeScale = 1f;
        }

        static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

        static MonoBehaviour[] Live()
        {
            return Object.FindObjectsOfType<MonoBehaviour>();
        }
    }

    public class Coroutine
    {
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_stopped;
        internal int m_frame;
        internal float m_waitUntil;

        internal Coroutine(IEnumerator routine) { m_stack.Push(routine); }

        // Runs to the next yield; true once the routine has ended.
        internal bool Resume()
        {
            m_frame = Time.frameCount;
            while (m_stack.Count > 0 && !m_stopped)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext())
                {
                    m_stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (top.Current is WaitForSeconds wait) m_waitUntil = Time.time + wait.m_seconds;
                return false;
            }
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
}
