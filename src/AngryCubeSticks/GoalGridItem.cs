/*
 * Draws one quest goal as an icon plus a count. It keeps the goal so that a later call with no
 * argument can refresh it.
 */
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.UI;

namespace MIRINO.AngryCubeSticks
{
    public class GoalGridItem : MonoBehaviour
    {
        public Image enemyHudIcon;
        public Text goalInfoText;

        private QuestGoal m_goal;

        /// <summary>
        /// Update this item's UI
        /// </summary>
        /// <param name="goal"></param>
        public void UpdateUI(QuestGoal goal = null, bool belongDialog = false)
        {
            // A null argument keeps the earlier goal; if no goal was ever given, nothing is drawn.
            if (goal != null)
            {
                m_goal = goal;
            }

            if (m_goal == null)
            {
                return;
            }

            Sprite icon = null;
            // Kill_All uses the shared Common icon. Kill_Specific loads the sprite named after the
            // required enemy from MonsterHudIcons. If Resources finds nothing, the icon is set to
            // null.
            switch (QuestManager.Ins.type)
            {
                //When this quest has difference enemies
                case QuestType.Kill_All:
                    icon = Resources.Load<Sprite>("MonsterHudIcons/Common");
                    break;

                //When this quest only has 1 enemy type (just kill this enemy)
                case QuestType.Kill_Specific:
                    icon = Resources.Load<Sprite>("MonsterHudIcons/" + m_goal.enemyRequired);
                    break;
            }

            if (enemyHudIcon)
            {
                enemyHudIcon.sprite = icon;
            }

            // if UI without blacktransparent bg
            if (!belongDialog)
            {
                if (goalInfoText)
                {
                    // The in-game HUD shows progress; for example, 3 killed out of 10 gives 3/10.
                    goalInfoText.text = m_goal.CurAmount + "/" + m_goal.amountRequired;
                }
            }

            else
            if (goalInfoText)
            {
                goalInfoText.text = "x" + m_goal.amountRequired;
            }
        }
    }
}
