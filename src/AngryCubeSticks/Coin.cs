/*
 * For scatterTime seconds after each enable, a coin is left alone. After that its velocity is
 * zeroed and it moves straight toward the HUD coin corner at flySpeed units per second, the target
 * being read again every frame. On arrival its bonus is added to GameManager.Coins, the HUD coin
 * animation plays and the object deactivates.
 */
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    /// <summary>
    /// Scatters, then flies to the coin icon of the HUD, where its bonus is added and it goes back
    /// to its pool.
    /// </summary>
    public class Coin : MonoBehaviour
    {
        public Rigidbody2D rb;
        public float scatterTime = 0.5f;
        public float flySpeed = 15f;

        private int m_bonus;
        private float m_time;

        public int Bonus
        {
            get
            {
                return m_bonus;
            }
            set
            {
                m_bonus = value;
            }
        }

        private void OnEnable()
        {
            // The timer is reset on every enable, so a coin reused from a pool scatters again.
            m_time = 0;
        }

        void Update()
        {
            m_time += Time.deltaTime;
            if (m_time < scatterTime)
            {
                return;
            }
            rb.velocity = Vector2.zero;
            Vector3 target = Singleton<GameGUIManager>.Ins.GetCoinHudCorner();
            transform.position = Vector3.MoveTowards(transform.position, target, flySpeed * Time.deltaTime);
            // At 15 units per second and a 1/60 s frame, each step covers 0.25 units, and the coin
            // counts as arrived once it is within 0.01 of the target.
            if (Vector3.Distance(transform.position, target) < 0.01f)
            {
                Singleton<GameManager>.Ins.Coins += m_bonus;
                Singleton<GameGUIManager>.Ins.CoinHudAnimPlay();
                gameObject.SetActive(false);
            }
        }
    }
}
