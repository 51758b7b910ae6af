/*
 * Displays one stat line with an optional upgrade-increment part that can be hidden on its own.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class StatGridItem : MonoBehaviour
    {
        public Text statInfoText;
        public GameObject upValueInfo;
        public Text upValueInfoText;

        /// <summary>
        /// Update UI
        /// </summary>
        /// <param name="statInfo"></param>
        /// <param name="upValueInfo"></param>
        public void UpdateUI(string statInfo, string upValueInfo)
        {
            if (statInfoText)
            {
                statInfoText.text = statInfo;
            }

            if (upValueInfoText)
            {
                // Inside UpdateUI, the name upValueInfo refers to the string parameter, which
                // hides the GameObject field. Only the text is set here; showing or hiding it is
                // left to ShowUpValueInfos.
                upValueInfoText.text = upValueInfo;
            }
        }

        /// <summary>
        /// Show/Hide up value info
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowUpValueInfos(bool isShow)
        {
            if (upValueInfo)
            {
                upValueInfo.SetActive(isShow);
            }
        }
    }
}
