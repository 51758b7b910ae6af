/*
 * Keeps one player's upgradeable stats as an asset that is saved and loaded as JSON under its id.
 * Upgrade spends coins and raises speed, power-up time and price by amounts scaled with the
 * current level. Init builds display lines whose plus-values show the next upgrade's gains.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    [System.Serializable]
    public class StatInfo
    {
        float m_value;
        float m_upValue;
        string m_label;
        string m_prefix;
        public string statInfo;
        public string upValueInfo;

        public StatInfo(float _val, float _upVal, string _label, string _prefix = "", string numFormat = "F0")
        {
            m_value = _val;
            m_upValue = _upVal;
            m_label = _label;
            m_prefix = _prefix;

            // Strings are built once here; for speed 120 with speedUp 5 at level 2, they read the
            // label plus 120, and +10.
            statInfo = m_label + m_value.ToString(numFormat);
            // A zero or negative gain shows as an empty string.
            if (m_upValue > 0)
            {
                upValueInfo = m_prefix + m_upValue.ToString(numFormat);
            }
            else
            {
                upValueInfo = "";
            }
        }
    }

    public class PlayerStats : ScriptableObject
    {
        public string id;
        public int maxLevel;
        public float maxSpeed = 200f;
        public float speed;
        public float powerUpEnergy;
        public float powerUpTime;
        public float powerUpSpeed;
        public int level;
        public float speedUp;
        public float powerUpTimeUp;
        public int upgradePrice;
        public int upgradePriceUp;

        public List<StatInfo> statInfos;

        public void Init(string id)
        {
            LoadData(id);
            statInfos = new List<StatInfo>();
            statInfos.Add(new StatInfo(speed, speedUp * level, "速度: ", "+", "F0"));
            statInfos.Add(new StatInfo(powerUpTime, powerUpTimeUp * level, "力量: ", "+", "F2"));
            // The power-up energy line passes a zero gain, so it shows no plus-value.
            statInfos.Add(new StatInfo(powerUpEnergy, 0f, "功率 限制: ", "", "F0"));
        }

        public bool IsMaxLevel()
        {
            return level >= maxLevel;
        }

        public bool IsCanUpgrade()
        {
            return Prefs.IsEnoughCoin(upgradePrice) && !IsMaxLevel();
        }

        public void SaveData()
        {
            Prefs.SetPlayerData(id, JsonUtility.ToJson(this));
        }

        public void LoadData()
        {
            string json = Prefs.GetPlayerData();
            if (!string.IsNullOrEmpty(json))
            {
                // FromJsonOverwrite replaces only the fields present in the JSON; with no saved
                // data, the asset's own values stay.
                JsonUtility.FromJsonOverwrite(json, this);
            }
        }

        public void LoadData(string id)
        {
            string json = Prefs.GetPlayerData(id);
            if (!string.IsNullOrEmpty(json))
            {
                JsonUtility.FromJsonOverwrite(json, this);
            }
        }

        public void Upgrade(System.Action upgradeSuccess = null, System.Action upgradeFailure = null)
        {
            if (IsCanUpgrade())
            {
                Singleton<GameManager>.Ins.Coins -= upgradePrice;
                // Gains use the level before it increments: at level 1 with speed 100, speedUp 5,
                // upgradePrice 50 and upgradePriceUp 20, 50 coins are spent, speed becomes 105 and
                // the price 70, then level becomes 2.
                speed += speedUp * level;
                speed = Mathf.Clamp(speed, 0f, maxSpeed);
                powerUpTime += powerUpTimeUp * level;
                upgradePrice += upgradePriceUp * level;
                level++;
                // The new values are saved at once under this asset's id.
                SaveData();

                upgradeSuccess?.Invoke();
            }
            else
            {
                upgradeFailure?.Invoke();
            }
        }
    }
}
