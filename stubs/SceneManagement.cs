// Stand-in for UnityEngine.SceneManagement: scenes are built in code by the builder that the
// host registers; a load happens at the end of the frame, as in Unity.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static int s_pending = -1;

        // Stand-in only: builds scene N's objects, as Unity reads them from the scene file.
        public static Action<int> builder;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex) { s_pending = sceneBuildIndex; }

        // Destroys every object not kept by DontDestroyOnLoad, builds the scene and raises sceneLoaded.
        internal static void Finish()
        {
            if (s_pending < 0) return;
            int index = s_pending;
            s_pending = -1;
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.m_keep).ToArray()) Object.Destroy(go);
            builder?.Invoke(index);
            sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
        }
    }
}
