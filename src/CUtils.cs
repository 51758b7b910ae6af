using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MIRINO
{
    public static class CUtils
    {
        public static void LoadScene(int index, bool isAsync)
        {
            SceneManager.LoadScene(index);
        }
    }

    public static class Timer
    {
        /// <summary>
        /// Runs the action once, after that many seconds of game time, on a coroutine of the behaviour.
        /// </summary>
        public static void Schedule(MonoBehaviour behaviour, float seconds, System.Action action)
        {
            behaviour.StartCoroutine(Wait(seconds, action));
        }

        static IEnumerator Wait(float seconds, System.Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
