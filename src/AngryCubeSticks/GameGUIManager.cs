using System.Collections.Generic;
using MIRINO;
using MIRINO.AngryCubeSticks;
using MIRINO.SPM;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    /// <summary>
    /// Scene-level HUD controller for the main game; every member checks its UI reference before
    /// use, so any field may be left unassigned in the scene.
    /// </summary>
    public class GameGUIManager : Singleton<GameGUIManager>
    {
        public GameObject gameUI;
        public GameObject menuUI;
        public ImageFilled levelFiller;
        public Text levelCountingText;
        public TimerText timerText;
        public GoalGridItem goalGridItem;
        public Transform goalGrid;
        public Button powerUpButton;
        public Text scoreText;
        public Image coinHudIcon;
        public Text coinsCountingText;
        public RectTransform gameInfos;

        private List<GoalGridItem> m_goalGridItemsClone;

        public override void Awake()
        {
            // Passes false to MakeSingleton, so the instance is set up without asking to persist
            // across scene loads.
            MakeSingleton(false);
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Show the game's UIs
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowGameUI(bool isShow)
        {
            if (gameUI)
            {
                gameUI.SetActive(isShow);
            }
        }

        /// <summary>
        /// Show the main menu's UIs
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowMenuUI(bool isShow)
        {
            if (menuUI)
            {
                menuUI.SetActive(isShow);
            }
        }

        /// <summary>
        /// Update the level text & level filler
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="total"></param>
        public void UpdateLevelInfos(int cur, int total)
        {
            if (levelCountingText)
            {
                // The label reads the level from GameManager, not from cur or total; those two
                // only drive the filler.
                levelCountingText.text = "Level " + GameManager.Ins.Level;
            }

            if (levelFiller)
            {
                levelFiller.UpdateValue(cur, total, false);
            }
        }

        #region GOAL TEXT GRID

        /// <summary>
        /// Draw the goal info text
        /// </summary>
        public void DrawGoalInfoGrid()
        {
            //init
            m_goalGridItemsClone = new List<GoalGridItem>();

            // Goal items are rebuilt from QuestManager's current list, so this must run after that
            // list is set up for the stage.
            List<QuestGoal> currentGoals = QuestManager.Ins.questGoals;

            //clear goal grid items (clean tmp objs)
            Helper.ClearChilds(goalGrid);

            // A null or empty goal list leaves the grid empty and the cache empty, so later
            // UpdateGoalInfoGrid calls do nothing.
            if (currentGoals != null && currentGoals.Count > 0) // draw the enemy hud with id in the goal
            {
                for (int i = 0; i < currentGoals.Count; i++)
                {
                    QuestGoal goal = currentGoals[i];

                    // Null goals are skipped, so the cache can hold fewer items than there are
                    // goals.
                    if (goal != null && goalGrid && goalGridItem)
                    {
                        //create goal grid item
                        var gridItemClone = Instantiate(goalGridItem, Vector3.zero, Quaternion.identity);

                        //#01 - create clone, assign the grid item to the goal grid object
                        Helper.AssignToRoot(goalGrid, gridItemClone.transform);

                        //#02 - update
                        gridItemClone.UpdateUI(goal);

                        //#03 - cache
                        m_goalGridItemsClone.Add(gridItemClone);
                    }
                }

            }
        }

        /// <summary>
        /// Update all goal grid item
        /// </summary>
        public void UpdateGoalInfoGrid()
        {
            // Called with no argument, each item redraws its cached goal, picking up progress
            // without being rebuilt.
            if (m_goalGridItemsClone != null && m_goalGridItemsClone.Count > 0)
            {
                for (int i = 0; i < m_goalGridItemsClone.Count; i++)
                {
                    if (m_goalGridItemsClone[i])
                    {
                        m_goalGridItemsClone[i].UpdateUI();
                    }
                }
            }
        }

        #endregion

        #region TIMER TEXT

        /// <summary>
        /// Set Timer text
        /// </summary>
        /// <param name="time"></param>
        /// <param name="onTimeOut"></param>
        public void SetTimerText(float time, System.Action onTimeOut = null)
        {
            if (timerText)
            {
                // Stopping before setting the new time keeps a running countdown from going on
                // against the old value.
                timerText.Stop();
                timerText.SetTime(time);

                timerText.Resume();
                // The handler is added with +=, never removed here, so each call stacks another
                // callback on the same timer.
                timerText.onCountDownComplete += onTimeOut;
            }
        }

        #endregion

        /// <summary>
        /// Update the score text
        /// </summary>
        /// <param name="score"></param>
        public void UpdateScoreText(int score)
        {
            if (scoreText)
            {
                scoreText.text = "SCORE: " + score;
            }
        }

        /// <summary>
        /// Show/Hide the power-up button
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPowerUpButton(bool isShow)
        {
            if (powerUpButton)
            {
                powerUpButton.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Get hud icon's first element position
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCoinHudCorner()
        {
            // Gives the world position coins fly toward; with no icon assigned it falls back to
            // the world origin.
            if (coinHudIcon)
            {
                var hudRect = coinHudIcon.GetComponent<RectTransform>();

                var corners = new Vector3[4];
                hudRect.GetWorldCorners(corners); //get the 4 corners of this rect

                //0 - bottom-left
                //1 - top-left
                //2 - top-right
                //3 - bottom-right
                return corners[0];
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Play add-coin animation
        /// </summary>
        public void CoinHudAnimPlay()
        {
            if (coinHudIcon)
            {
                var anim = coinHudIcon.GetComponent<Animation>();
                if (anim) { anim.Play(); }
            }
        }

        /// <summary>
        /// Update coins text
        /// </summary>
        /// <param name="coins"></param>
        public void UpdateCoinsText(int coins)
        {
            if (coinsCountingText)
            {
                coinsCountingText.text = coins.ToString();
            }
        }

        /// <summary>
        /// Show the pause dialog
        /// </summary>
        public void ShowPauseDialog()
        {
            Singleton<DialogController>.Ins.ShowDialog(DialogType.Pause, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
        }

        /// <summary>
        /// Show the shop dialog
        /// </summary>
        public void ShowShopDialog()
        {
            Singleton<DialogController>.Ins.ShowDialog(DialogType.Shop, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
        }
    }
}
