/*
 * Shows the level's kill goals before play and pauses the game while it is open. Show sets
 * timeScale to 0, picks a localized title based on the level and adds one GoalGridItem per quest
 * goal. Close sets timeScale back to 1. Go triggers enemy spawning through GameManager and then
 * closes; Home closes and then loads scene 0.
 */
using System.Collections.Generic;
using MIRINO;
using MIRINO.AngryCubeSticks;
using MIRINO.Localization;
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class GoalDialog : Dialog
    {
        public Transform goalGrid;
        public GoalGridItem gridItem;

        public override void Show()
        {
            base.Show();

            //pause
            Time.timeScale = 0;

            // Update title
            if (title)
            {
                // The language saved in Prefs is applied before any string is read, so the title
                // follows the player's chosen language.
                LocalizeBase.SetCurrentLanguage((SystemLanguage)Prefs.language);
                // Level 1 or below gets the first-goal title; every later level gets the next-goal
                // title.
                if (GameManager.Ins.Level <= 1) // In stage 1
                {
                    // The stored strings hold a literal backslash followed by n; Replace turns
                    // each of these into a real line break.
                    string strTitle = Locale.CurrentLanguageStrings["goal_dialog_title"].Replace("\\n", "\n");
                    title.SetText(strTitle);
                }
                else // In other stages
                {
                    string strNextGoalTitle = Locale.CurrentLanguageStrings["next_goal_dialog_title"].Replace("\\n", "\n");
                    title.SetText(strNextGoalTitle);
                }
                               
            }

            //draw goal info
            List<QuestGoal> currentGoals = QuestManager.Ins.questGoals;

            if (currentGoals != null && currentGoals.Count > 0) // draw the enemy hud with id in the goal
            {
                for (int i = 0; i < currentGoals.Count; i++)
                {
                    QuestGoal goal = currentGoals[i];

                    // Null goals are skipped, and so is everything when the grid or the item
                    // template is missing. Each item is drawn in dialog mode, which shows only the
                    // required amount, such as x10.
                    if (goal != null && gridItem && goalGrid)
                    {
                        //create grid item
                        GoalGridItem gridItemClone = Instantiate(gridItem, Vector3.zero, Quaternion.identity);

                        //assign it to the grid object
                        Helper.AssignToRoot(goalGrid, gridItemClone.transform);

                        //update goal info
                        gridItemClone.UpdateUI(goal, true);
                    }
                }

            }
        }

        public override void Close()
        {
            base.Close();

            //resume
            Time.timeScale = 1f;
        }

        /// <summary>
        /// back to home
        /// </summary>
        public void Home()
        {
            Close();
            CUtils.LoadScene(0, false);
        }

        /// <summary>
        /// go in
        /// </summary>
        public void Go()
        {
            GameManager.Ins.SpawnEnemyTrigger();
            Close();
        }
    }
}
