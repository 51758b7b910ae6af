/*
 * Renders one shop entry: the item's icon and a buy button whose label and colors show whether the
 * item is locked, owned or currently in use.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class ShopGridItem : MonoBehaviour
    {
        public Image hudIcon;
        public Button buyBtn;
        public Text buyBtnText;

        public Button infoBtn;

        public Color btnTxtActiveColor;
        public Color btnTxtNormalColor;
        public Color btnImgActiveColor;
        public Color btnImgNormalColor;

        //cache
        private ShopItem m_shopItem;

        /// <summary>
        /// Update this item UI
        /// </summary>
        /// <param name="shopItem"></param>
        public void UpdateUI(ShopItem shopItem = null)
        {
            // Called with no argument, it redraws the cached item, so it picks up changes to Prefs
            // after a purchase or selection.
            if (shopItem != null)
            {
                m_shopItem = shopItem;
            }

            if (m_shopItem == null)
            {
                return;
            }

            if (hudIcon)
            {
                hudIcon.sprite = m_shopItem.hudSprite;
            }

            //-----> active
            if (buyBtnText && buyBtn)
            {
                //is unlocked
                if (Prefs.IsShopItemUnlocked(m_shopItem.id))
                {
                    //is active
                    if (string.Compare(m_shopItem.id, Prefs.playerId) == 0)
                    {
                        // The item is unlocked and matches Prefs.playerId, so the button gets the
                        // active label and the active text and button colors.
                        buyBtnText.text = "激活"; //激活
                        buyBtnText.color = btnTxtActiveColor;
                        buyBtn.GetComponent<Image>().color = btnImgActiveColor;
                    }
                    else
                    { //unlocked but not active
                        // The item is owned but not selected, so the button gets the owned label
                        // and normal colors.
                        buyBtnText.text = "已拥有";
                        buyBtnText.color = btnTxtNormalColor;
                        buyBtn.GetComponent<Image>().color = btnImgNormalColor;
                    }
                }
                else
                {
                    // A locked item shows its price, such as 200, with normal colors. In all three
                    // states the button's Image component is recolored, so the button needs one.
                    buyBtnText.text = m_shopItem.price.ToString();
                    buyBtnText.color = btnTxtNormalColor;
                    buyBtn.GetComponent<Image>().color = btnImgNormalColor;
                }
            }
        }
    }
}
