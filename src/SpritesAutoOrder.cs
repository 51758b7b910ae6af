/*
 * Assigns each listed sprite renderer a sorting order above a counter kept in PlayerPrefs, so
 * sprites enabled later draw on top.
 */
using UnityEngine;

namespace MIRINO
{
    public class SpritesAutoOrder : MonoBehaviour
    {
        public SpriteRenderer[] renderers;

        private void OnEnable()
        {
            if (renderers != null && renderers.Length > 0)
            {
                var biggestOrder = PlayerPrefs.GetInt("sprite_biggest_order", 0);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] != null)
                    {
                        // With 5 saved and three renderers, the orders become 6, 7 and 8 and 8 is
                        // saved; a null slot still uses up its index.
                        renderers[i].sortingOrder = i + biggestOrder + 1;
                        PlayerPrefs.SetInt("sprite_biggest_order", i + biggestOrder + 1);
                    }
                }
            }
        }
    }
}
