using UnityEngine;

namespace MIRINO
{
    [System.Serializable]
    public class Config
    {
        public SystemLanguage defaultLanguage;
    }

    public class ConfigController : Singleton<ConfigController>
    {
        public Config config;
    }
}
