/*
 * Enemy kinds Monster_01 to Monster_04 and a left/right facing.
 */
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public enum EnemyType { Monster_01, Monster_02, Monster_03, Monster_04 }

    public enum Facing
    {
        LEFT, RIGHT
    }
}
