/*
 * Runs a round of the game: StartGame resets score, level and difficulty, builds a random map and
 * a fresh player, then one second later starts the first goal. Each goal comes from QuestManager
 * with a countdown. Update watches for the goal's completion, and a goal completed in time raises
 * the level and issues the next goal two seconds later. A time-out with the goal unmet, or a
 * Gameover call from elsewhere, ends the run. The flags m_isGameStarted, m_isWon, m_isGameover and
 * m_isTimeOut are shared by these paths and decide whether the enemy spawn coroutine may run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIRINO.SPM;

namespace MIRINO.AngryCubeSticks
{
    public class GameManager : Singleton<GameManager>
    {
        public string[] enemyPools;
        public Map[] maps;
        public string spawnVfx;
        public Vector2 playerSpawnOffset;
        public float spawnRate;
        public float enemySpeed;
        public float enemySpeedUp;
        public float spawnRateUp;

        private Map m_curMap;
        private Player m_player;
        private List<Enemy> m_enemiesSpawned;
        private Coroutine m_enemySpawnCo;
        private bool m_isGameover;
        private bool m_isWon;
        private bool m_isGameStarted;
        private bool m_isTimeOut;
        private int m_totalKilled;
        private int m_score;
        /// <summary>
        /// Level starts at 1 because goal sizes and enemy scores are multiplied by it.
        /// </summary>
        private int m_level = 1;
        private int m_coins;
        private float m_startSpawnRate;
        private float m_startEnemySpeed;

        public bool IsGameover
        {
            get
            {
                return m_isGameover;
            }
            set
            {
                m_isGameover = value;
            }
        }

        public int Level
        {
            get
            {
                return m_level;
            }
        }

        public int TotalKilled
        {
            get
            {
                return m_totalKilled;
            }
            set
            {
                m_totalKilled = value;
            }
        }

        public int Score
        {
            get
            {
                return m_score;
            }
            set
            {
                m_score = value;
            }
        }

        public int Coins
        {
            get
            {
                return m_coins;
            }
            set
            {
                m_coins = value;
                // Setting Coins also saves the total and refreshes the HUD, so spends in
                // PlayerStats and ShopManager go through here.
                Prefs.coins = m_coins;
                Singleton<GameGUIManager>.Ins.UpdateCoinsText(m_coins);
            }
        }

        public Player Player
        {
            get
            {
                return m_player;
            }
            set
            {
                m_player = value;
            }
        }

        public override void Awake()
        {
            MakeSingleton(false);
            // A new game starts at the difficulty set in the scene.
            m_startSpawnRate = spawnRate;
            m_startEnemySpeed = enemySpeed;
        }

        void SpawnMap()
        {
            if (maps != null && maps.Length > 0)
            {
                int curMap = UnityEngine.Random.Range(0, maps.Length);
                Map randomMap = maps[curMap];
                // The old map goes before the new one, as the old player does in UpdatePlayer.
                if (m_curMap)
                {
                    Destroy(m_curMap.gameObject);
                }
                m_curMap = Instantiate(randomMap, Vector3.zero, Quaternion.identity);
            }
        }

        private void Update()
        {
            // Whenever play is not started, is lost or sits between goals, the spawn coroutine is
            // stopped and the handle cleared, so a later SpawnEnemyTrigger starts a fresh one.
            if (m_isGameover || m_isWon || !m_isGameStarted)
            {
                if (m_enemySpawnCo != null)
                {
                    StopCoroutine(m_enemySpawnCo);
                    m_enemySpawnCo = null;
                }
                return;
            }

            // After a time-out the win check is skipped, so a goal finished after the countdown
            // cannot count. Setting m_isWon makes Update return early from the next frame, so the
            // level-up is scheduled once.
            if (!m_isTimeOut && Singleton<QuestManager>.Ins.IsCompleted())
            {
                m_isWon = true;
                Timer.Schedule(this, 2f, () =>
                {
                    LevelUp();
                    NextGoal();
                    Singleton<AudioController>.Ins.PlaySound(Singleton<AudioController>.Ins.win);
                });
            }
        }

        public void SpawnEnemyTrigger()
        {
            m_isWon = false;
            // m_isWon is cleared first, since the loop below runs only while it and m_isGameover
            // are false.
            m_enemySpawnCo = StartCoroutine(SpawnEnemy());

        }

        IEnumerator SpawnEnemy()
        {
            // The tracking list is kept across runs, so DeactiveAllEnemy also reaches enemies of
            // earlier goals.
            if (m_enemiesSpawned == null)
            {
                m_enemiesSpawned = new List<Enemy>();
            }

            while (!m_isGameover && !m_isWon)
            {
                // The wait comes before each spawn, so the first enemy appears one spawnRate after
                // the trigger. A spawnRate lowered by LevelUp takes effect at the next wait.
                yield return new WaitForSeconds(spawnRate);
                if (enemyPools != null && enemyPools.Length > 0)
                {
                    int curEnemy = UnityEngine.Random.Range(0, enemyPools.Length);
                    string enemyPool = enemyPools[curEnemy];
                    // Enemies appear at the current map's spawn point and take the current
                    // enemySpeed, overriding the prefab value.
                    Enemy enemySpawned = Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, enemyPool, m_curMap.spawnPoint.position, Quaternion.identity).GetComponent<Enemy>();
                    enemySpawned.speed = enemySpeed;
                    m_enemiesSpawned.Add(enemySpawned);

                    Singleton<PoolersManager>.Ins.Spawn(PoolerTarget.NONE, spawnVfx, m_curMap.spawnPoint.position, Quaternion.identity);
                }
            }

            yield return null;
        }


        public void NextGoal()
        {
            // A countdown that starts again starts with no time-out.
            m_isTimeOut = false;
            // Bests are recorded before the new quest, so the level just reached is saved.
            UpdateAchievements();
            Singleton<QuestManager>.Ins.GenerateQuest(m_level);
            Singleton<DialogController>.Ins.ShowDialog(DialogType.Goal, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
            Singleton<GameGUIManager>.Ins.DrawGoalInfoGrid();
            // The countdown callback marks the time-out and ends the run only if the goal is still
            // unmet.
            Singleton<GameGUIManager>.Ins.SetTimerText(Singleton<QuestManager>.Ins.TimeLimit, () =>
            {
                m_isTimeOut = true;
                if (!Singleton<QuestManager>.Ins.IsCompleted())
                {
                    Gameover();
                }
            });
            Singleton<GameGUIManager>.Ins.UpdateLevelInfos(Singleton<QuestManager>.Ins.TotalCurrentAmount, Singleton<QuestManager>.Ins.TotalAmountRequired);
        }

        public void StartGame()
        {
            // The scheduled start runs one second later, after the resets below, so the first goal
            // is generated at level 1.
            Timer.Schedule(this, 1f, () =>
            {
                m_isGameStarted = true;
                NextGoal();
            });

            m_score = 0;
            // The field is set directly, bypassing the Coins setter, and the HUD is refreshed at
            // the end instead.
            m_coins = Prefs.coins;
            m_isWon = false;
            m_isGameover = false;
            m_isTimeOut = false;
            m_level = 1;
            m_totalKilled = 0;
            spawnRate = m_startSpawnRate;
            enemySpeed = m_startEnemySpeed;
            SpawnMap();
            UpdatePlayer();
            Singleton<MainGUIController>.Ins.ShowHomeGUI(false);
            Singleton<GameGUIManager>.Ins.UpdateScoreText(m_score);
            Singleton<GameGUIManager>.Ins.UpdateCoinsText(m_coins);
        }

        public void Gameover()
        {
            // Guards against a second call, for example from both the countdown and
            // GameoverChecker, and against losing after a goal is already won.
            if (m_isGameover || m_isWon) return;
            // Clearing m_isGameStarted makes Update stop the spawn coroutine on its next frame.
            m_isGameStarted = false;
            m_isGameover = true;
            UpdateAchievements();
            Timer.Schedule(this, 1f, () =>
            {
                Singleton<DialogController>.Ins.ShowDialog(DialogType.Gameover, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
                DeactiveAllEnemy();
                Singleton<AudioController>.Ins.PlaySound(Singleton<AudioController>.Ins.lose);
            });
        }

        public void Revive()
        {
            // Reviving resumes the current goal: quest progress is kept, spawning restarts and the
            // countdown starts again with the full TimeLimit.
            m_isGameover = false;
            m_isGameStarted = true;
            m_isTimeOut = false;
            SpawnEnemyTrigger();

            Singleton<GameGUIManager>.Ins.SetTimerText(Singleton<QuestManager>.Ins.TimeLimit, () =>
            {
                m_isTimeOut = true;
                if (!Singleton<QuestManager>.Ins.IsCompleted())
                {
                    Gameover();
                }
            });
        }

        void LevelUp()
        {
            m_level++;
            // Each step grows with the new level; from level 1 with spawnRate 2 and spawnRateUp
            // 0.1, reaching level 2 subtracts 0.2, giving 1.8.
            spawnRate -= spawnRateUp * m_level;
            enemySpeed += enemySpeedUp * m_level;
            // The interval never drops below 0.3 seconds, and the speed stays between 0 and 15.
            spawnRate = Mathf.Clamp(spawnRate, 0.3f, spawnRate);
            enemySpeed = Mathf.Clamp(enemySpeed, 0f, 15);

        }

        public void UpdatePlayer()
        {
            // With no saved choice, the first shop item becomes the player and is marked unlocked.
            if (string.IsNullOrEmpty(Prefs.playerId))
            {
                string id = Singleton<ShopManager>.Ins.shopItems[0].id;
                Prefs.playerId = id;
                Prefs.SetShopItemUnlocked(id, true);
            }

            if (m_player)
            {
                Destroy(m_player.gameObject);
            }

            RectTransform gameHUD = Singleton<GameGUIManager>.Ins.gameInfos;
            Vector3[] corners = new Vector3[4];
            // GetWorldCorners fills the bottom-left corner first, so the player spawns at the
            // HUD's bottom-left corner plus playerSpawnOffset.
            gameHUD.GetWorldCorners(corners);

            m_player = Instantiate(Singleton<ShopManager>.Ins.GetItem(Prefs.playerId).playerPrefab,
                                        (Vector2)corners[0] + playerSpawnOffset,
                                        Quaternion.identity);

            // Saved stats are loaded onto the new player, and the gamepad is pointed at it so its
            // commands drive this instance.
            m_player.stats.LoadData();
            Singleton<GamePadManager>.Ins.Init(m_player);
        }

        void DeactiveAllEnemy()
        {
            if (m_enemiesSpawned != null && m_enemiesSpawned.Count > 0)
            {
                for (int i = 0; i < m_enemiesSpawned.Count; i++)
                {
                    var enemy = m_enemiesSpawned[i];
                    if (enemy)
                    {
                        enemy.gameObject.SetActive(false);
                    }
                }
            }
        }

        void UpdateAchievements()
        {
            Prefs.bestLevel = Mathf.Max(Prefs.bestLevel, m_level);
            Prefs.bestScore = Mathf.Max(Prefs.bestScore, m_score);
            Prefs.bestKill = Mathf.Max(Prefs.bestKill, m_totalKilled);
        }
    }
}
