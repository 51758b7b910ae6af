/*
 * Shows the end-of-run results and offers three ways out. Show copies the kill count, score and
 * level from GameManager into the texts. BackToHome loads scene 0, and Replay closes the dialog
 * and restarts through GameManager. Revive asks the ExampleScript on the object tagged MainCamera
 * to show an ad.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class GameoverDialog : Dialog
    {
        public Text killedValueText;
        public Text scoreValueText;
        public Text levelValueText;

        const string ACTION_NAME = "rewarded_video";

        public override void Show()
        {
            base.Show();

            //cache
            if (killedValueText) { killedValueText.text = GameManager.Ins.TotalKilled.ToString(); }
            if (scoreValueText) { scoreValueText.text = GameManager.Ins.Score.ToString(); }
            if (levelValueText) { levelValueText.text = GameManager.Ins.Level.ToString(); }
        }

        /// <summary>
        /// Back to Main menu
        /// </summary>
        public void BackToHome()
        {
            CUtils.LoadScene(0, false);

            Close();
        }

        /// <summary>
        /// Play game again
        /// </summary>
        public void Replay()
        {
            // Close runs before StartGame, so the dialog is already closed when the new game
            // begins.
            Close();

            GameManager.Ins.StartGame();
        }

        public void Revive()
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ExampleScript>().ShowAd("复活");
        }
    }
}
