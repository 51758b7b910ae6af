/*
 * Checks the rules the jobs rely on by calling managers, stats, pools and Prefs directly, with the
 * scene used only as setup. Where random play would seldom reach a case, fields such as type,
 * questGoals, timeStep, maxStep or maxSpeed are set by hand first. Tests that read Manager.Player
 * or its stats call StartRound before doing so.
 */
using System.Linq;
using Example;
using MIRINO;
using MIRINO.AngryCubeSticks;
using MIRINO.SPM;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The rules that the jobs rest on, and the faults mended in them.
    public class RuleTests : Game
    {
        static QuestManager Quest { get { return Singleton<QuestManager>.Ins; } }

        [Fact]
        public void QuestGoalsDifferAndAddUpTheirTime()
        {
            // Over 40 seeds, each amount must be 6, 9 or 12 and TimeLimit must be the sum of the
            // amounts times timeStep; 6 and 12 with a timeStep of 5 give 90. Kill_All has one
            // goal, and two goals differ in both amount and enemy.
            for (int seed = 0; seed < 40; seed++)
            {
                UnityEngine.Random.InitState(seed);
                Quest.GenerateQuest(3);
                var goals = Quest.questGoals;
                Assert.All(goals, g => Assert.Contains(g.amountRequired, new[] { 6, 9, 12 }));
                Assert.Equal(goals.Sum(g => g.amountRequired) * Quest.timeStep, Quest.TimeLimit);
                if (Quest.type == QuestType.Kill_All) Assert.Single(goals);
                else if (goals.Count == 2) Assert.True(goals[0].amountRequired != goals[1].amountRequired && goals[0].enemyRequired != goals[1].enemyRequired);
            }

            // Where min and max allow one amount, two goals share it.
            Quest.maxStep = Quest.minStep + 1;
            // Running the loop on a task with a 5-second Wait turns a generation that never
            // returns into a failed assertion instead of a hung test run.
            Assert.True(System.Threading.Tasks.Task.Run(() =>
            {
                for (int seed = 0; seed < 10; seed++)
                {
                    UnityEngine.Random.InitState(seed);
                    Quest.GenerateQuest(1);
                }
            }).Wait(5000));
        }

        [Fact]
        public void OnlyDeadEnemiesOfAGoalCountUpToItsAmount()
        {
            Quest.type = QuestType.Kill_Specific;
            Quest.questGoals = new() { new QuestGoal(2, EnemyType.Monster_02), new QuestGoal(1, EnemyType.Monster_03) };
            var enemy = new GameObject().AddComponent<Enemy>();
            enemy.type = EnemyType.Monster_01;
            enemy.IsDead = true;
            // A dead Monster_01 fits no goal, so it is not valid and DoQuest adds nothing; a
            // living Monster_02 adds nothing either.
            Assert.False(Quest.IsValid(enemy));
            Quest.DoQuest(enemy);
            enemy.type = EnemyType.Monster_02;
            enemy.IsDead = false;
            Quest.DoQuest(enemy);
            Assert.Equal(0, Quest.TotalCurrentAmount);
            enemy.IsDead = true;
            // Three dead Monster_02 count only up to 2, that goal's amount. The quest stays
            // incomplete until Monster_03's goal of 1 is met.
            for (int i = 0; i < 3; i++) Quest.DoQuest(enemy);
            Assert.Equal((2, false), (Quest.TotalCurrentAmount, Quest.IsCompleted()));
            enemy.type = EnemyType.Monster_03;
            Quest.DoQuest(enemy);
            Assert.True(Quest.IsCompleted());

            Quest.type = QuestType.Kill_All;
            Quest.questGoals = new() { new QuestGoal(2, EnemyType.Monster_04) };
            // Under Kill_All, the same Monster_03 counts toward a Monster_04 goal.
            Assert.True(Quest.IsValid(enemy));
            Quest.DoQuest(enemy);
            Assert.Equal(1, Quest.TotalCurrentAmount);
        }

        [Fact]
        public void UpgradesGrowWithTheLevelUntilTheMaxAndNeedCoins()
        {
            Prefs.coins = 1000;
            StartRound();
            PlayerStats stats = Manager.Player.stats;
            stats.Upgrade();
            stats.Upgrade();
            // From level 1, two upgrades cost 125 in all (1000 to 875). They bring speed to 21,
            // powerUpTime to 4.5, the next price to 125 and the level to 3.
            Assert.Equal((21f, 4.5f, 125, 3, 875), (stats.speed, stats.powerUpTime, stats.upgradePrice, stats.level, Prefs.coins));
            // With maxSpeed lowered to 20, two more upgrades still raise the level to 5 and cost
            // 325 in all (875 to 550), but speed stops at 20.
            stats.maxSpeed = 20;
            stats.Upgrade();
            stats.Upgrade();
            Assert.Equal((20f, 5, 550), (stats.speed, stats.level, Prefs.coins));
            bool refused = false;
            // At level 5 the next upgrade calls the refusal callback and changes neither level nor
            // coins.
            stats.Upgrade(null, () => refused = true);
            Assert.True(refused && stats.level == 5 && Prefs.coins == 550);

            Prefs.coins = 0;
            Manager.StartGame();
            stats.level = 1;
            refused = false;
            stats.Upgrade(null, () => refused = true);
            Assert.True(refused && stats.level == 1 && Prefs.coins == 0);
        }

        [Fact]
        public void RecordsOnlyRise()
        {
            // Each setter keeps the higher value, so 5 then 3 leaves 5.
            Prefs.bestKill = 5;
            Prefs.bestKill = 3;
            Prefs.bestScore = 50;
            Prefs.bestScore = 40;
            Prefs.bestLevel = 2;
            Prefs.bestLevel = 1;
            Assert.Equal((5, 50, 2), (Prefs.bestKill, Prefs.bestScore, Prefs.bestLevel));
        }

        [Fact]
        public void GameOverComesOnceAndNotAfterAWin()
        {
            StartRound();
            // A second Gameover call must not add a second Replay button or a second lose sound.
            Manager.Gameover();
            Manager.Gameover();
            Do("wait 1.1");
            Assert.Single(Program.Screen(), "button  Replay");
            Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("sound: lose"));

            Do("click Replay");
            Do("wait 1.1");
            Do("click Go");
            Assert.True(PlayUntil(() => Quest.IsCompleted(), 60));
            Do("wait 0.1");
            // A game over asked for during the win's delay is ignored: 2.1 seconds on, the level
            // is 2 and the round is not over.
            Manager.Gameover();
            Do("wait 2.1");
            Assert.False(Manager.IsGameover);
            Assert.Equal(2, Manager.Level);
        }

        [Fact]
        public void ADialogIsDroppedWhileAnotherIsOpen()
        {
            StartRound();
            // Clicking Shop while the pause dialog is up does nothing; after Resume it opens.
            Do("click Pause");
            Do("click Shop");
            Assert.False(Shows("button  More"));
            Do("click Resume");
            Do("click Shop");
            Assert.True(Shows("button  More"));
        }

        [Fact]
        public void PoolsReuseFreeObjectsAndGrowWhenAllAreInUse()
        {
            PoolersManager pools = Singleton<PoolersManager>.Ins;
            GameObject[] spawned = Enumerable.Range(0, 4).Select(_ => pools.Spawn(PoolerTarget.NONE, "Monster_01", new Vector3(1, 2), Quaternion.identity)).ToArray();
            // None is free, so four spawns grow the pool to four distinct objects, the last one
            // placed at (1, 2).
            Assert.Equal(4, spawned.Distinct().Count());
            Assert.Equal(new Vector3(1, 2), spawned[3].transform.position);
            Enemy enemy = spawned[1].GetComponent<Enemy>();
            // A dead, inactive enemy is free again, so the next spawn returns that same object
            // with IsDead reset.
            enemy.IsDead = true;
            enemy.gameObject.SetActive(false);
            Assert.Same(spawned[1], pools.Spawn(PoolerTarget.NONE, "Monster_01", Vector3.zero, Quaternion.identity));
            Assert.False(enemy.IsDead);
            Assert.Null(pools.Spawn(PoolerTarget.AI, "Monster_01", Vector3.zero, Quaternion.identity));
        }

        [Fact]
        public void ReviveAfterATimeOutCanStillWinTheLevel()
        {
            Quest.timeStep = 1;
            StartRound();
            Assert.True(PlayUntil(() => Shows("button  Revive"), 10, false));
            // The clock has already run out at a timeStep of 1. Raising TimeLimit to 60 before
            // Revive leaves time to clear the goals.
            Quest.TimeLimit = 60;
            Do("click Revive");
            Assert.True(PlayUntil(() => Manager.Level == 2, 60));
        }

        [Fact]
        public void UpgradingACharacterNotInUseKeepsEachOnesStats()
        {
            Prefs.coins = 300;
            StartRound();
            Do("click Shop");
            // Character 2 is bought, then character 1 is put back in use, so the upgrade goes to a
            // character not in use.
            Do("click Buy 2");
            Do("click Buy 1");
            Do("click Info 2");
            Do("click Upgrade");
            Assert.Equal("速度: 19", Texts("Stat")[0]);

            Restart();
            StartRound();
            // After a restart, character 1 keeps its own speed of 15 and level 1, and switching to
            // character 2 loads its 19 and level 2.
            Assert.Equal(("Cube_Red", 15f, 1), (Manager.Player.stats.id, Manager.Player.stats.speed, Manager.Player.stats.level));
            Do("click Shop");
            Do("click Buy 2");
            Assert.Equal(("Cube_Blue", 19f, 2), (Manager.Player.stats.id, Manager.Player.stats.speed, Manager.Player.stats.level));
        }
    }
}
