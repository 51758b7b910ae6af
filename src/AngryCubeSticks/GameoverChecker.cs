/*
 * Ends the run when an enemy-tagged collider enters this trigger, hiding that enemy first; the
 * collider must carry an Enemy component.
 */
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    public class GameoverChecker : MonoBehaviour
    {
        public string enemyTag;

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.CompareTag(enemyTag))
            {
                col.GetComponent<Enemy>().gameObject.SetActive(false);
                Singleton<GameManager>.Ins.Gameover();
            }
        }
    }
}
