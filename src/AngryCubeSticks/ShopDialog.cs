/*
 * Runs the shop screen while the game is paused. Show sets timeScale to 0, rebuilds one
 * ShopGridItem per ShopManager item and connects the More button to an ad request. Each item's buy
 * button either equips an owned item or buys a locked one through ShopManager, then refreshes
 * every cached grid item. The info button opens a ShopItemInfoDialog stacked over this one. Close
 * restores timeScale to 1.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class ShopDialog : Dialog
    {
        public Transform shopGrid;
        public ShopGridItem gridItem;

        /// <summary>
        /// Holds one slot per shop item, in the same order as ShopManager's array. DrawShopGrid
        /// fills it and UpdateAll walks it.
        /// </summary>
        private ShopGridItem[] m_gridItemClones;
        public GameObject More;

        public override void Show()
        {
            //pause
            Time.timeScale = 0f;

            //show animation
            base.Show();

            //draw shop item
            DrawShopGrid();
            // Removing before adding keeps a single AddCoin listener even though Show can run many
            // times, for example again when a stacked dialog above it goes away.
            More.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(AddCoin);
            More.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(AddCoin);
        }
        public override void Close()
        {
            //resume time
            Time.timeScale = 1f;

            base.Close();
        }
        public void AddCoin()
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ExampleScript>().ShowAd("增加金币");
        }
        //Draw Shop Grid Items
        private void DrawShopGrid()
        {
            if (shopGrid && gridItem)
            {
                Helper.ClearChilds(shopGrid);

                var items = ShopManager.Ins.shopItems;
                if (items != null && items.Length > 0)
                {
                    // The slots match the item count. A null item still gets a clone, but that
                    // clone gets no UI data and no button handlers.
                    m_gridItemClones = new ShopGridItem[items.Length];

                    for (int i = 0; i < items.Length; i++)
                    {
                        //create grid item
                        ShopGridItem gridItemClone = Instantiate(gridItem, Vector3.zero, Quaternion.identity);

                        //assign it to the grid object
                        Helper.AssignToRoot(shopGrid, gridItemClone.transform);

                        //cache
                        m_gridItemClones[i] = gridItemClone;

                        //purchase item
                        ShopItem shopItem = items[i];
                        if (shopItem != null)
                        {
                            //update UI
                            gridItemClone.UpdateUI(shopItem);

                            //when click on buy button
                            gridItemClone.buyBtn.onClick.RemoveAllListeners();
                            // shopItem is declared inside the loop, so each closure captures its
                            // own item rather than the last one.
                            gridItemClone.buyBtn.onClick.AddListener(delegate ()
                            {
                                //check unlocked
                                ItemEvent(shopItem);
                            });

                            //when click on info button
                            gridItemClone.infoBtn.onClick.RemoveAllListeners();
                            gridItemClone.infoBtn.onClick.AddListener(delegate ()
                            {
                                OpenInfoDialog(shopItem);
                            });
                        }
                    }

                }
            }
        }

        //update all
        private void UpdateAll()
        {
            if (m_gridItemClones != null && m_gridItemClones.Length > 0)
            {
                for (int i = 0; i < m_gridItemClones.Length; i++)
                {
                    if (m_gridItemClones[i])
                    {
                        m_gridItemClones[i].UpdateUI();
                    }
                }
            }
        }

        //item event
        private void ItemEvent(ShopItem shopItem)
        {
            // An owned item is equipped: its id becomes the player id, GameManager swaps the
            // player, and all items refresh so the active label moves to it.
            if (Prefs.IsShopItemUnlocked(shopItem.id))
            {
                //update player
                Prefs.playerId = shopItem.id;
                //update new player
                GameManager.Ins.UpdatePlayer();

                //update all dialogs
                UpdateAll();
            }
            else
            { //BUY ITEM

                // A locked item is bought. Only the success callback refreshes the grid and plays
                // the buy sound; no failure handler is passed.
                ShopManager.Ins.BuyItem(shopItem, () =>
                {
                    //update all dialogs
                    UpdateAll();

                    //play sound
                    Singleton<AudioController>.Ins.PlaySound(Singleton<AudioController>.Ins.buySuccess);

                }, null);
            }
        }

        /// <summary>
        /// Open Shop Item info dialog
        /// </summary>
        /// <param name="shopItem"></param>
        private void OpenInfoDialog(ShopItem shopItem)
        {
            //open player info dialog
            var shopItemInfoDialog = (ShopItemInfoDialog)Singleton<DialogController>.Ins.GetDialog(DialogType.ShopItemInfo);
            // Both references must be set before ShowDialog, because the info dialog's Show reads
            // the item straight away. A missing prefab leaves this null, and ShowDialog then does
            // nothing.
            if (shopItemInfoDialog)
            {
                shopItemInfoDialog.ShopDialog = this;
                shopItemInfoDialog.ShopItem = shopItem;
            }
            // STACK hides this shop and pushes it onto the DialogController stack. If the
            // controller later shows it again, Show runs again and rebuilds the grid.
            Singleton<DialogController>.Ins.ShowDialog(shopItemInfoDialog, DialogShow.STACK);
        }
    }
}
