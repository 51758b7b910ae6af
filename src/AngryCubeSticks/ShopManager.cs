/*
 * Lists the characters on sale and handles buying one: a purchase spends coins, selects and
 * unlocks the item, and rebuilds the player.
 */
using UnityEngine;
using System.Linq;

namespace MIRINO.AngryCubeSticks
{
    [System.Serializable]
    public class ShopItem
    {
        public int price;
        public Sprite hudSprite;
        public Player playerPrefab;
        public string id;
    }

    public class ShopManager : Singleton<ShopManager>
    {
        public ShopItem[] shopItems;

        public ShopItem GetItem(string id)
        {
            // Returns the first item whose id compares equal; an unknown id leaves an empty array,
            // and indexing it throws.
            return shopItems.Where(i => string.Compare(i.id, id) == 0).ToArray()[0];
        }

        public void BuyItem(ShopItem item, System.Action OnBuySuccess = null, System.Action OnBuyFailure = null)
        {
            if (Prefs.IsEnoughCoin(item.price))
            {
                Singleton<GameManager>.Ins.Coins -= item.price;
                Prefs.playerId = item.id;
                Prefs.SetShopItemUnlocked(item.id, true);
                // UpdatePlayer destroys the current player and spawns the newly chosen prefab.
                Singleton<GameManager>.Ins.UpdatePlayer();
                OnBuySuccess?.Invoke();
            }
            else
            {
                OnBuyFailure?.Invoke();
            }
        }
    }
}
