using UnityEngine;

namespace MIRINO
{
    /// <summary>
    /// One instance per type: the first live one is kept and a later one destroys its own object.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Ins;

        public virtual void Awake()
        {
            MakeSingleton(true);
        }

        public virtual void Start()
        {
        }

        public void MakeSingleton(bool dontDestroyOnLoad)
        {
            if (Ins && Ins != this)
            {
                Destroy(gameObject);
                return;
            }
            Ins = this as T;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
