/*
 * Quest kinds; GoalGridItem picks a common or per-enemy icon from this.
 */
using MIRINO.AngryCubeSticks;
using UnityEngine;
using UnityEngine.Events;

namespace MIRINO.AngryCubeSticks
{
    public enum QuestType { Kill_All, Kill_Specific }
}
