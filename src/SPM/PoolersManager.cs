using System.Collections.Generic;
using UnityEngine;

namespace MIRINO.SPM
{
    [System.Serializable]
    public class Pooler
    {
        public string name;
        public GameObject prefab;
        public int size;
        public PoolerTarget target;
    }

    /// <summary>
    /// Named pools of reusable objects; an object goes back to its pool when it is deactivated.
    /// </summary>
    public class PoolersManager : Singleton<PoolersManager>
    {
        public List<Pooler> poolers;

        private Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();
        private Transform m_holder;

        public override void Awake()
        {
            MakeSingleton(false);
        }

        public override void Start()
        {
            base.Start();
            // Filled under an inactive holder, so nothing in a pool wakes before its first spawn.
            m_holder = new GameObject("PoolHolder").transform;
            m_holder.gameObject.SetActive(false);
            m_holder.SetParent(transform);
            foreach (Pooler pooler in poolers)
            {
                m_pools[pooler.name] = new List<GameObject>();
                for (int i = 0; i < pooler.size; i++)
                {
                    Add(pooler);
                }
            }
        }

        GameObject Add(Pooler pooler)
        {
            GameObject obj = Instantiate(pooler.prefab, m_holder);
            obj.SetActive(false);
            obj.transform.SetParent(transform);
            m_pools[pooler.name].Add(obj);
            return obj;
        }

        /// <summary>
        /// Places an inactive object of the pool and activates it, growing the pool when all are in use.
        /// </summary>
        public GameObject Spawn(PoolerTarget target, string pool, Vector3 position, Quaternion rotation)
        {
            Pooler pooler = poolers.Find(p => p.name == pool && p.target == target);
            if (pooler == null)
            {
                return null;
            }
            GameObject obj = m_pools[pool].Find(o => o && !o.activeSelf) ?? Add(pooler);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return obj;
        }
    }
}
