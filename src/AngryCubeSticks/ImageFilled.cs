/*
 * Sets a UI Image's fill amount from a current-to-total ratio, optionally inverted, and each frame
 * copies a root transform's world rotation into this object's local rotation whenever a root has
 * been assigned.
 */
using UnityEngine;
using UnityEngine.UI;
namespace MIRINO.AngryCubeSticks
{
    public class ImageFilled : MonoBehaviour
    {
        /// <summary>
        /// 图片填充
        /// </summary>
        public Image filledImg;
        Transform m_root;
        public Transform Root
        {
            get { return m_root; }
            set { m_root = value; }
        }
        /// <summary>
        /// 更新进度
        /// </summary>
        public void UpdateValue(float curVal, float totalVal, bool isReverse = false)
        {
            if (filledImg)
            {
                float fillVal = 0;
                // Reverse fills the remaining share: curVal 3 of totalVal 4 fills 0.25 instead of
                // 0.75.
                if (isReverse)
                {
                    fillVal = 1 - curVal / totalVal;
                }
                else
                {
                    fillVal = curVal / totalVal;
                }
                filledImg.fillAmount = fillVal;
            }
        }
        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
        void Update()
        {
            // Without a root, the rotation is left untouched.
            if (m_root)
            {
                transform.localRotation = m_root.rotation;

            }
        }
    }
}
