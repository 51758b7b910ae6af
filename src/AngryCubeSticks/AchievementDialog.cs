/*
 * Shows the saved best kill count, score and level, and routes its buttons: each one closes the
 * dialog first, then either starts a new run or asks the main GUI to rate the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class AchievementDialog : Dialog
    {
        public Text killedValueText;
        public Text scoreValueText;
        public Text levelValueText;

        public override void Show()
        {
            base.Show();
            // Each text field is optional; an unassigned one is skipped.
            if (killedValueText)
            {
                killedValueText.text = Prefs.bestKill.ToString();
            }
            if (scoreValueText)
            {
                scoreValueText.text = Prefs.bestScore.ToString();
            }
            if (levelValueText)
            {
                levelValueText.text = Prefs.bestLevel.ToString();
            }

        }

        public void BackToHome()
        {
            Close();
        }

        public void StartGame()
        {
            Close();
            Singleton<GameManager>.Ins.StartGame();
        }

        public void Rate()
        {
            Close();
            Singleton<MainGUIController>.Ins.RateGame();
        }

    }
}
