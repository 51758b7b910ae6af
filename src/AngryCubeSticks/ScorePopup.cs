/*
 * Shows a score gain as text with a plus sign, so 50 becomes +50. It turns that text back on each
 * time the popup is enabled.
 */
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class ScorePopup : MonoBehaviour
    {
        public Text scoreText;

        public void UpdateScoreText(int score)
        {
            if (scoreText)
            {
                scoreText.text = "+" + score;
            }
        }

        void OnEnable()
        {
            if (scoreText)
            {
                scoreText.gameObject.SetActive(true);
            }
        }
    }
}
