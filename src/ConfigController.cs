/*
 * Holds one config object, read through the ConfigController singleton, that carries a default
 * language and a store address.
 */
using UnityEngine;

namespace MIRINO
{
    [System.Serializable]
    public class Config
    {
        public SystemLanguage defaultLanguage;
        public string storeUrl;
    }

    public class ConfigController : Singleton<ConfigController>
    {
        public Config config;
    }
}
