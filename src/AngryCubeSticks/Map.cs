/*
 * Marks where GameManager spawns enemies and their spawn effect.
 */
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class Map : MonoBehaviour
    {
        public Transform spawnPoint;
    }
}
