/*
 * Drives one pooled enemy: each frame it walks left at its set speed and faces left. When the
 * player kills it, Die hides it and adds a level-scaled score, a kill and energy to the game
 * state, then scatters coins and spawns the death effect and a score popup from the named pools.
 * GameManager sets speed at spawn, and the dead flag is reset on each re-enable.
 */
using UnityEngine;
using MIRINO.SPM;

namespace MIRINO.AngryCubeSticks
{
    public class Enemy : MonoBehaviour
    {
        public Facing spriteFacing;
        public EnemyType type;
        public float speed;
        public int minScoreBonus;
        public int maxScoreBonus;
        public int minCoinsBonus;
        public int maxCoinsBonus;
        public int coinsSpawn;
        public float explodeForce;
        public int minEnergyBonus;
        public int maxEnergyBonus;
        public string coinPool;
        public string deathVfx;
        public string scorePopup;

        private Rigidbody2D m_rb;
        private bool m_isDead;

        public bool IsDead
        {
            get
            {
                return m_isDead;
            }
            set
            {
                m_isDead = value;
            }
        }

        void Awake()
        {
            m_rb = GetComponent<Rigidbody2D>();
        }

        void Update()
        {
            if (m_rb)
            {
                // Only the horizontal velocity is replaced, so gravity still acts on y.
                m_rb.velocity = new Vector2(-speed, m_rb.velocity.y);
            }
            Flip(Vector3.left);
        }

        private void OnEnable()
        {
            // Pooled enemies are reused, so a re-enabled one must start alive.
            m_isDead = false;
        }

        public void Die()
        {
            // The flag is set before anything else because QuestManager.DoQuest, which Player
            // calls right after Die, counts only enemies marked dead.
            m_isDead = true;
            gameObject.SetActive(false);

            // Integer Random.Range excludes the maximum: with bonuses 10 and 20 at level 3, the
            // score is 10 to 19 times 3, so 30 to 57.
            int score = UnityEngine.Random.Range(minScoreBonus, maxScoreBonus) * Singleton<GameManager>.Ins.Level;
            int energyBonus = UnityEngine.Random.Range(minEnergyBonus, maxEnergyBonus);
            Singleton<GameManager>.Ins.Score += score;
            Singleton<GameManager>.Ins.TotalKilled++;
            Singleton<GameManager>.Ins.Player.CurEnergy += energyBonus;

            SpawnCoins();
            Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, deathVfx, transform.position, Quaternion.identity);
            Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, scorePopup, transform.position, Quaternion.identity).GetComponent<ScorePopup>().UpdateScoreText(score);
            Singleton<GameGUIManager>.Ins.UpdateScoreText(Singleton<GameManager>.Ins.Score);
        }

        public void SpawnCoins()
        {
            for (int i = 0; i < coinsSpawn; i++)
            {
                Coin coin = Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, coinPool, transform.position, Quaternion.identity).GetComponent<Coin>();
                int coinBonus = UnityEngine.Random.Range(minCoinsBonus, maxCoinsBonus);
                coin.Bonus = coinBonus;
                // Each coin gets its own bonus and a random launch velocity inside a square of
                // side twice explodeForce; a coinsSpawn of zero spawns none.
                coin.rb.velocity = new Vector3(UnityEngine.Random.Range(-explodeForce, explodeForce), UnityEngine.Random.Range(-explodeForce, explodeForce));
            }
        }

        private void Flip(Vector3 dir)
        {
            switch (spriteFacing)
            {
                case Facing.LEFT:
                    Helper.FaceLeftFlip(dir, transform);
                    break;
                case Facing.RIGHT:
                    Helper.FaceRightFlip(dir, transform);
                    break;
            }
        }
    }
}
