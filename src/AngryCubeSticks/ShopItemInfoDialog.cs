/*
 * Shows the details of one shop item chosen by ShopDialog, which sets ShopDialog and ShopItem
 * before showing it. Show, and every buy or upgrade, rebuilds the view. The item's stats are
 * initialized for its id, the stat grid is redrawn, and either the buy button or the upgrade
 * button is shown depending on whether the item is unlocked.
 */
using System.Collections.Generic;
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class ShopItemInfoDialog : Dialog
    {
        public Image hudIcon;
        public Transform statGrid;
        public StatGridItem gridItem;

        public Button buyItemBtn;
        public Button upgrateBtn;
        public Text upgradeBtnText;

        //cache
        private ShopDialog m_shopDialog;
        /// <summary>
        /// This must be set before Show; while it is null, UpdateGrid leaves the view untouched.
        /// </summary>
        private ShopItem m_shopItem;

        public ShopDialog ShopDialog
        {
            get
            {
                return m_shopDialog;
            }
            set
            {
                m_shopDialog = value;
            }
        }

        public ShopItem ShopItem
        {
            get
            {
                return m_shopItem;
            }
            set
            {
                m_shopItem = value;
            }
        }

        public override void Show()
        {
            //show
            base.Show();

            //draw grid
            UpdateGrid();
        }

        //grid update
        private void UpdateGrid()
        {
            if (m_shopItem != null)
            {
                // Init is called with the item's id on every refresh, before statInfos and
                // upgradePrice are read.
                m_shopItem.playerPrefab.stats.Init(m_shopItem.id);

                //cache owner's statinfo
                List<StatInfo> statInfos = m_shopItem.playerPrefab.stats.statInfos;

                if (statGrid && gridItem)
                {
                    // Nothing is redrawn, not even the icon or the buttons, unless the grid, the
                    // template and at least one stat are all present.
                    if (statInfos != null && statInfos.Count > 0)
                    {
                        int upPrice = m_shopItem.playerPrefab.stats.upgradePrice;

                        //clear the grid
                        Helper.ClearChilds(statGrid);

                        if (hudIcon)
                        {
                            hudIcon.sprite = m_shopItem.hudSprite;
                        }

                        //item not unlocked yet
                        if (!Prefs.IsShopItemUnlocked(m_shopItem.id))
                        {
                            if (buyItemBtn)
                            {
                                buyItemBtn.gameObject.SetActive(true);
                            }

                            if (upgrateBtn)
                            {
                                upgrateBtn.gameObject.SetActive(false);
                            }
                        }
                        else //unlocked item
                        {
                            if (buyItemBtn)
                            {
                                buyItemBtn.gameObject.SetActive(false);
                            }

                            if (upgrateBtn)
                            {
                                upgrateBtn.gameObject.SetActive(true);
                            }

                            // An owned item shows the upgrade cost in the label; for example, a
                            // price of 150 gives 升级 [150].
                            if (upgradeBtnText)
                            {
                                upgradeBtnText.text = "升级" + " [" + upPrice + "]";//升级
                            }
                        }

                        // Each StatInfo gets one stat row; a null entry still gets an empty row.
                        for (int i = 0; i < statInfos.Count; i++)
                        {
                            //create item
                            StatGridItem gridItemClone = Instantiate(gridItem, Vector3.zero, Quaternion.identity);
                            //assign it to this dialog
                            Helper.AssignToRoot(statGrid, gridItemClone.transform);

                            //grid up values
                            StatInfo si = statInfos[i];

                            if (si != null)
                            {
                                //if unlocked
                                if (Prefs.IsShopItemUnlocked(m_shopItem.id))
                                {
                                    // Upgrade increments are shown only for unlocked items, which
                                    // matches the upgrade button being visible only for them.
                                    gridItemClone.ShowUpValueInfos(true);
                                }
                                else
                                {
                                    gridItemClone.ShowUpValueInfos(false);
                                }

                                gridItemClone.UpdateUI(si.statInfo, si.upValueInfo);
                            }
                        }
                    }
                }
            }
        }

        public void BuyItem()
        {
            // The view refreshes only on success, which swaps the buy button for the upgrade
            // button; no failure callback is passed.
            ShopManager.Ins.BuyItem(m_shopItem, () =>
            {
                UpdateGrid();
            }, null);
        }

        public void UpgradeItem()
        {
            // The success callback only plays the sound. UpdateGrid below runs right after the
            // Upgrade call whatever the outcome, and re-reads the stats and the price.
            m_shopItem.playerPrefab.stats.Upgrade(() =>
            {
                //play sound
                Singleton<AudioController>.Ins.PlaySound(Singleton<AudioController>.Ins.upgradeSuccess);
            }, null);
            UpdateGrid();
        }
    }
}
