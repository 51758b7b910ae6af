/*
 * Moves the player cube in a fixed dive cycle: a dive request sends it straight down at
 * m_curSpeed, and a ground raycast flips it to rising. On reaching its starting height it snaps
 * back and waits. Every frame during a descent it kills enemies inside the damage circle and
 * reports each kill to QuestManager. Energy from kills unlocks the power-up button, and while
 * powered up it dives again on its own at powerUpSpeed until powerUpTime runs out.
 */
using UnityEngine;
using MIRINO.SPM;

namespace MIRINO.AngryCubeSticks
{
    public class Player : MonoBehaviour
    {
        public PlayerStats stats;
        public float checkHitGroundDistance;
        public float damageRange;

        // Graphic
        public SpriteRenderer graphic;

        // Points
        public Transform damagePoint;

        // Tags
        public string groundTag;
        public string enemyTag;

        // Layers
        public int attackLayer;
        public int idleLayer;
        public int groundLayer;

        // VFX
        public string groundHixVfx;

        private Rigidbody2D m_rb;
        private Vector3 m_startingPoint;
        private Vector3 hitGroundPoint;

        private float m_curPowerUpTime;
        private float m_curEnergy;
        private float m_curSpeed;

        /// <summary>
        /// m_canMoveUp and m_canMoveDown are never both set by the code below: landing clears down
        /// as it sets up, and a dive cannot be requested while rising.
        /// </summary>
        private bool m_canMoveUp;
        private bool m_canMoveDown;
        private bool m_isOnGround;
        private bool m_isPowerUp;



        public bool CanMoveDown
        {
            get
            {
                return m_canMoveDown;
            }
            set
            {
                // A dive request is ignored while the player is rising, so it cannot reverse
                // mid-climb.
                if (!m_canMoveUp)
                {
                    m_canMoveDown = value;
                }
            }
        }

        public bool IsPowerUp
        {
            get
            {
                return m_isPowerUp;
            }
            set
            {
                m_isPowerUp = value;
            }
        }

        public float CurEnergy
        {
            get
            {
                return m_curEnergy;
            }
            set
            {
                m_curEnergy = value;
            }
        }

        void Awake()
        {
            // The spawn position is the resting point the player returns to after each dive.
            m_startingPoint = transform.localPosition;
            m_rb = GetComponent<Rigidbody2D>();
            m_curSpeed = Mathf.Clamp(m_curSpeed, 0f, 200f);
        }

        void Update()
        {
            #region More 2 power up

            if (m_isPowerUp)
            {
                // Energy is spent at once and kept at zero for the whole power-up.
                m_curEnergy = 0;
                m_curPowerUpTime += Time.deltaTime;
                m_curSpeed = stats.powerUpSpeed;
                // Re-arming the dive whenever the player is not rising chains dives without input.
                if (!m_canMoveUp)
                {
                    m_canMoveDown = true;
                }

                if (m_curPowerUpTime >= stats.powerUpTime)
                {
                    Singleton<GameGUIManager>.Ins.ShowPowerUpButton(false);
                    m_curPowerUpTime = 0f;
                    m_isPowerUp = false;
                    m_curSpeed = stats.speed;

                    // Ending the power-up puts the player straight back at its resting point.
                    transform.localPosition = m_startingPoint;
                }
            }
            else
            {
                // Below the threshold the normal speed is applied; at or above it, only the button
                // is shown.
                if (m_curEnergy >= stats.powerUpEnergy)
                {
                    Singleton<GameGUIManager>.Ins.ShowPowerUpButton(true);
                }
                else
                {
                    m_curSpeed = stats.speed;
                }
            }

            #endregion

            if (m_canMoveDown)
            {
                MoveDown();
            }
            else if (m_canMoveUp)
            {
                MoveUp();
                // Overshoot from one frame of movement is removed by snapping back to the exact
                // start height.
                if (transform.localPosition.y >= m_startingPoint.y)
                {
                    gameObject.layer = attackLayer;
                    transform.localPosition = m_startingPoint;
                    m_rb.velocity = Vector2.zero;
                    m_canMoveUp = false;
                }
            }

            // The ground check and damage run after movement, so DealDamage sees this frame's
            // m_isOnGround.
            CheckHitGround();
            DealDamage();
        }

        void CheckHitGround()
        {
            // The mask 1 << groundLayer limits the ray to the one layer whose index is
            // groundLayer.
            RaycastHit2D hitGround = Physics2D.Raycast(transform.position, Vector2.down, checkHitGroundDistance, 1 << groundLayer);

            if (hitGround && hitGround.collider)
            {
                hitGroundPoint = hitGround.point;
                m_isOnGround = true;
                gameObject.layer = idleLayer;
                
                // The ray keeps hitting while the player starts rising, so this guard makes the
                // shake, effect and sound fire once per landing.
                if (!m_canMoveUp)
                {
                    m_canMoveUp = true;
                    m_canMoveDown = false;
                    Singleton<CinemachineController>.Ins.ShakeTrigger();
                    Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, groundHixVfx, hitGroundPoint, Quaternion.identity);
                    Singleton<AudioController>.Ins.PlaySound(Singleton<AudioController>.Ins.hitGround);
                }
            }
            else
            {
                m_isOnGround = false;
            }
        }

        void DealDamage()
        {
            // The circle tests colliders on every layer; the enemy tag filters them below.
            Collider2D[] enemies = Physics2D.OverlapCircleAll(damagePoint.position, damageRange);

            if (enemies != null && enemies.Length > 0)
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    Collider2D enemy = enemies[i];
                    if (enemy != null)
                    {
                        // Damage counts only during a descent: not while rising and not while
                        // touching the ground.
                        if (enemy.CompareTag(enemyTag) && !m_canMoveUp && !m_isOnGround)
                        {
                            Enemy enemyController = enemy.GetComponent<Enemy>();
                            enemyController.Die();

                            // The quest is updated only for enemies it accepts, and the callback
                            // refreshes the goal grid and level progress after each counted kill.
                            if (Singleton<QuestManager>.Ins.IsValid(enemyController))
                            {
                                Singleton<QuestManager>.Ins.DoQuest(enemyController,
                                () =>
                                {
                                    Singleton<GameGUIManager>.Ins.UpdateGoalInfoGrid();
                                    Singleton<GameGUIManager>.Ins.UpdateLevelInfos(Singleton<QuestManager>.Ins.TotalCurrentAmount, Singleton<QuestManager>.Ins.TotalAmountRequired);
                                });
                            }
                        }
                    }
                }
            }
        }

        void MoveDown()
        {
            if (m_rb)
            {
                m_rb.velocity = Vector2.down * m_curSpeed;
            }
        }

        void MoveUp()
        {
            if (m_rb)
            {
                m_rb.velocity = Vector2.up * m_curSpeed;
            }
        }

        void OnDrawGizmos()
        {
            // Draw Ground Check Distance
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, new Vector3(transform.position.x, transform.position.y - checkHitGroundDistance, transform.position.z));

            // Draw Attack Range
            if (damagePoint == null) return;
            Gizmos.color = new Color32(90, 230, 255, 50);
            Gizmos.DrawSphere(damagePoint.position, damageRange);
        }
    }
}
