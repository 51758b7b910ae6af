/*
 * Drives the game end to end, one test per job a player does. Do sends click, wait and slide
 * commands, Shows and Text read lines of the rendered screen, and PlayUntil steps frames, clicking
 * Go whenever it shows and, when attack is on, Attack whenever an enemy is just right of the
 * player. Each test gets a new instance, so preferences start deleted and the seed starts at 7.
 * Restart rebuilds the scene but keeps the saved preferences, which lets a test check what a new
 * start restores.
 */
using System.Linq;
using Example;
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using Xunit;

namespace Tests
{
    // One test per job, each through the scene and the clicks a player makes.
    public class JobTests : Game
    {
        [Fact]
        public void FirstStartSavesDefaultsAndLaterStartRestoresVolumes()
        {
            Assert.True(Shows("button  Play") && Shows("button  Achievements"));
            Assert.Contains("sound: music (loop) at volume 0.6", output.ToString());
            // A first start writes the defaults: sound 0.8, music 0.6, and the language stored as
            // the int value of SystemLanguage.ChineseSimplified.
            Assert.Equal((0.8f, 0.6f, (int)SystemLanguage.ChineseSimplified), (Prefs.soundVol, Prefs.musicVol, Prefs.language));

            Prefs.musicVol = 0.25f;
            Prefs.soundVol = 0.5f;
            Restart();
            AudioController audio = Singleton<AudioController>.Ins;
            // Both the controller's stored volumes and its two audio sources must take the
            // restored values: 0.25 for music and 0.5 for sound effects.
            Assert.Equal((0.25f, 0.25f, 0.5f, 0.5f), (audio.musicVolume, audio.musicAus.volume, audio.sfxVolume, audio.sfxAus.volume));
        }

        [Fact]
        public void PlayShowsMapPlayerHudAndFirstGoal()
        {
            Do("click Play");
            Assert.Equal("Cube_Red", Prefs.playerId);
            Assert.True(Prefs.IsShopItemUnlocked("Cube_Red"));
            // The player starts at height 2.5, the height it must climb back to after each drop in
            // the later tests.
            Assert.True(Shows("sprite  Graphic_Cube_Red at (-4.00, 2.50, 0.00)") && Shows("sprite  MapBackground at (0.00, 0.00, 0.00)"));
            Assert.Equal(("SCORE: 0", "0"), (Text("Score"), Text("Coins")));
            Assert.False(Shows("button  Go"));

            Do("wait 1");
            Assert.Equal("本关目标 | 在时间内消灭这些敌人", Text("Title"));
            var goals = Singleton<QuestManager>.Ins.questGoals;
            // Goal labels come in screen order: one xN label per goal, then one current/required
            // label per goal starting at 0. Goals of 6 and 9 give x6, x9, 0/6, 0/9.
            Assert.Equal(goals.Select(g => "x" + g.amountRequired).Concat(goals.Select(g => "0/" + g.amountRequired)), Texts("GoalInfo"));
            Assert.Equal(2 * goals.Count, Program.Screen().Count(l => l.StartsWith("image   EnemyIcon: ")));
            Assert.Equal(System.TimeSpan.FromSeconds(Singleton<QuestManager>.Ins.TimeLimit).ToString(@"mm\:ss"), Text("Timer"));
        }

        [Fact]
        public void GoBringsEnemiesWalkingLeftFromTheSpawnPoint()
        {
            StartRound();
            Do("wait 2");
            Enemy enemy = Assert.Single(Enemies);
            // Enemies walk left at 2 units per second, the same value as the enemySpeed that
            // Replay restores in the level-up test.
            Assert.Equal(new Vector2(-2, 0), enemy.GetComponent<Rigidbody2D>().velocity);
            Assert.Equal(-3.5f, enemy.transform.position.y);
            Assert.True(enemy.transform.position.x < 8.5f);
            // Scale x turns the sprite to face its walk: 1 when the art already faces left, -1
            // otherwise.
            Assert.Equal(enemy.spriteFacing == Facing.LEFT ? 1 : -1, enemy.transform.localScale.x);
            Assert.Contains("sound: spawn", output.ToString());
        }

        [Fact]
        public void AttackKillsOnTheWayDownLandsAndClimbsBack()
        {
            StartRound();
            Assert.True(PlayUntil(() => Manager.TotalKilled > 0, 20));
            Player player = Manager.Player;
            Assert.StartsWith("+", Text("ScorePopupText"));
            Assert.Equal("SCORE: " + Manager.Score, Text("Score"));
            Assert.True(Manager.Score > 0 && player.CurEnergy > 0);
            QuestManager quest = Singleton<QuestManager>.Ins;
            // Every GoalInfo label shown now must have the current/required form, since int.Parse
            // would throw on an xN label. Their counts before the slash add up to the quest total.
            Assert.Equal(quest.TotalCurrentAmount, Texts("GoalInfo").Sum(t => int.Parse(t.Split('/')[0])));
            // The level bar fills by current over required total, with both ints cast to float; 2
            // of 21 gives 0.095, shown as 0.10.
            Assert.True(Shows($"image   LevelFill: fill {(float)quest.TotalCurrentAmount / quest.TotalAmountRequired:0.00}"));

            // Without attacking, up to one more second of frames must bring the drop to the
            // ground, and the camera is then expected away from the origin.
            Assert.True(PlayUntil(() => output.ToString().Contains("sound: hitGround"), 1, false));
            Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
            // Attack on the ground starts the climb, during which CanMoveDown is false. Half a
            // second later the player is back at 2.5 and the camera at the origin.
            Do("click Attack");
            Assert.False(player.CanMoveDown);
            Do("wait 0.5");
            Assert.Equal(2.5f, player.transform.position.y);
            Assert.Equal(Vector3.zero, Camera.main.transform.position);

            Do("wait 2");
            Assert.Equal(Prefs.coins.ToString(), Text("Coins"));
            Assert.True(Prefs.coins > 0);
        }

        [Fact]
        public void PowerUpKeepsDroppingForTheBoostTime()
        {
            StartRound();
            Assert.True(PlayUntil(() => Shows("button  PowerUp"), 60));
            Player player = Manager.Player;
            Do("click PowerUp");
            // Splitting into more than 3 parts means at least three hitGround sounds in all the
            // output so far. These come within 2 seconds with no Attack clicks, so the boost drops
            // by itself.
            Assert.True(PlayUntil(() => output.ToString().Split("hitGround").Length > 3, 2, false));
            // Three seconds later the boost is over: no PowerUp button, the player back at 2.5 and
            // its energy spent to 0.
            Do("wait 3");
            Assert.False(Shows("button  PowerUp"));
            Assert.Equal(2.5f, player.transform.position.y);
            Assert.Equal(0, player.CurEnergy);
        }

        [Fact]
        public void CompletedGoalsLevelUpWithinBounds()
        {
            StartRound();
            GameManager game = Manager;
            Assert.True(PlayUntil(() => Singleton<QuestManager>.Ins.IsCompleted(), 60));
            // These values sit just short of their bounds, so the level-up must land on 0.3 and 15
            // rather than pass them.
            game.spawnRate = 0.35f;
            game.enemySpeed = 14.9f;
            // The time runs out during the win's delay.
            Singleton<GameGUIManager>.Ins.timerText.SetTime(1);
            // The level is still 1 at 1.9 seconds and 2 by 2.1, so the win applies between them,
            // and the timer that ran out meanwhile does not end the round.
            Do("wait 1.9");
            Assert.Equal(1, game.Level);
            Do("wait 0.2");
            Assert.Equal((2, 0.3f, 15f), (game.Level, game.spawnRate, game.enemySpeed));
            Assert.Equal("Level 2", Text("Level"));
            Assert.Equal("下一个目标 | 敌人更快了", Text("Title"));
            Assert.Contains("sound: win", output.ToString());

            Do("click Go");
            // Setting every goal's current amount to its required amount completes level 2 at
            // once, and 2.1 seconds later the level is 3.
            foreach (QuestGoal goal in Singleton<QuestManager>.Ins.questGoals) goal.CurAmount = goal.amountRequired;
            Do("wait 2.1");
            Assert.Equal(3, game.Level);
            Do("click Go");
            // Level 3 is played without attacks until Replay shows. Replay puts spawnRate back to
            // 1.5 and enemySpeed back to 2.
            Assert.True(PlayUntil(() => Shows("button  Replay"), 30, false));
            Do("click Replay");
            Assert.Equal((1.5f, 2f), (game.spawnRate, game.enemySpeed));
        }

        [Fact]
        public void EnemyAtTheEdgeEndsTheRound()
        {
            Prefs.bestScore = 1000;
            StartRound();
            Assert.True(PlayUntil(() => Manager.TotalKilled == 1, 20));
            Assert.True(PlayUntil(() => Manager.IsGameover, 20, false));
            Assert.Equal((1, 1000, 1), (Prefs.bestKill, Prefs.bestScore, Prefs.bestLevel));
            Assert.False(Shows("button  Replay"));
            Do("wait 1.1");
            Assert.Equal(("1", Manager.Score.ToString(), "1"), (Text("Killed"), Text("FinalScore"), Text("FinalLevel")));
            Assert.Empty(Enemies);
            Assert.Contains("sound: lose", output.ToString());
        }

        [Fact]
        public void CountdownRunningOutEndsTheRound()
        {
            // A timeStep of 1 shortens the time limit so far that the test expects it to run out
            // within 8 seconds.
            Singleton<QuestManager>.Ins.timeStep = 1;
            StartRound();
            Do("wait 8");
            Assert.True(Manager.IsGameover);
            Do("wait 1");
            Assert.True(Shows("button  Replay"));
        }

        [Fact]
        public void ReplayStartsANewRoundWithOneMap()
        {
            StartRound();
            Assert.True(PlayUntil(() => Shows("button  Replay"), 30, false));
            Do("click Replay");
            Do("wait 1");
            Assert.Equal(1, Manager.Level);
            Assert.Single(Object.FindObjectsOfType<Map>());
            Assert.True(Shows("button  Go") && !Shows("button  Replay"));
        }

        [Fact]
        public void HomeFromGameOverLeavesNothingOfTheRound()
        {
            StartRound();
            Assert.True(PlayUntil(() => Manager.TotalKilled > 0, 20));
            Assert.True(PlayUntil(() => Shows("button  Replay"), 30, false));
            Do("click Home");
            // The home screen must list exactly these three lines, so no HUD, map, coin or player
            // of the round stays shown.
            Assert.Equal(new[] { "button  Play", "button  Achievements", "sprite  HomeMap at (0.00, 0.00, 0.00)" }, Program.Screen());
            Assert.Empty(Object.FindObjectsOfType<Coin>());
            Assert.Empty(Object.FindObjectsOfType<Player>());
        }

        [Fact]
        public void ReviveGoesOnWithTheProgressKept()
        {
            StartRound();
            Assert.True(PlayUntil(() => Manager.TotalKilled > 0, 20));
            Assert.True(PlayUntil(() => Shows("button  Revive"), 30, false));
            int score = Manager.Score;
            Do("click Revive");
            Assert.Contains("ad: rewardedVideo (stand-in, watched)", output.ToString());
            Assert.False(Shows("button  Revive"));
            Assert.Equal(System.TimeSpan.FromSeconds(Singleton<QuestManager>.Ins.TimeLimit).ToString(@"mm\:ss"), Text("Timer"));
            Do("wait 2");
            Assert.NotEmpty(Enemies);
            // Score and kills carry over unchanged, and play resumes with enemies coming.
            Assert.Equal((score, 1), (Manager.Score, Manager.TotalKilled));
        }

        [Fact]
        public void GoalDialogHomeGoesBackHome()
        {
            Do("click Play");
            Do("wait 1");
            Do("click Home");
            Assert.Equal(new[] { "button  Play", "button  Achievements", "sprite  HomeMap at (0.00, 0.00, 0.00)" }, Program.Screen());
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void PauseStopsTimeAndSetsVolumes()
        {
            StartRound();
            Do("click Pause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Shows("slider  Music = 0.60") && Shows("slider  Sound = 0.80"));
            // Each slide sets the controller's volume, its audio source and the saved preference
            // together.
            Do("slide Music 0.3");
            Do("slide Sound 0.2");
            AudioController audio = Singleton<AudioController>.Ins;
            Assert.Equal((0.3f, 0.3f, 0.3f), (audio.musicVolume, audio.musicAus.volume, Prefs.musicVol));
            Assert.Equal((0.2f, 0.2f, 0.2f), (audio.sfxVolume, audio.sfxAus.volume, Prefs.soundVol));
            Do("click Resume");
            Assert.Equal(1, Time.timeScale);
            Do("click Pause");
            Do("click Home");
            Assert.True(Shows("button  Play"));
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ShopBuysAndPutsCharactersInUse()
        {
            Prefs.coins = 150;
            StartRound();
            Do("click Shop");
            // The in-use character's label is 激活 and owned characters not in use show 已拥有; the
            // others show their price.
            Assert.Equal(new[] { "激活", "100", "300" }, Texts("BuyText"));
            Do("click Buy 3");
            Assert.Equal((150, "Cube_Red"), (Prefs.coins, Prefs.playerId));
            // Character 2 costs 100, so 150 becomes 50. It is put in use at once and the HUD coin
            // label follows.
            Do("click Buy 2");
            Assert.Equal((50, "Cube_Blue", "50"), (Prefs.coins, Prefs.playerId, Text("Coins")));
            Assert.Contains("sound: buySuccess", output.ToString());
            Assert.Equal(new[] { "已拥有", "激活", "300" }, Texts("BuyText"));
            Assert.Equal("Cube_Blue", Manager.Player.stats.id);
            Do("click Buy 1");
            Assert.Equal("Cube_Red", Manager.Player.stats.id);
            Do("click More");
            Assert.Equal(150, Prefs.coins);
            Do("click Close");
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ShopItemInfoBuysAndUpgrades()
        {
            Prefs.coins = 200;
            StartRound();
            Do("click Shop");
            Do("click Info 2");
            Assert.Equal(new[] { "速度: 17", "力量: 3.00", "功率 限制: 50" }, Texts("Stat"));
            Do("click Buy");
            Assert.Equal(100, Prefs.coins);
            // These are the gains of the next upgrade for each stat: +2, +0.50 and none for the
            // third.
            Assert.Equal(new[] { "+2", "+0.50", "" }, Texts("UpValue"));
            Do("click Upgrade");
            // The first upgrade costs 50 and the next price shown is 75; the first stat goes from
            // 17 to 19.
            Assert.Equal((50, "升级 [75]"), (Prefs.coins, Text("UpgradeText")));
            Assert.Contains("sound: upgradeSuccess", output.ToString());
            Assert.Equal("速度: 19", Texts("Stat")[0]);
            Do("click Upgrade");
            Assert.Equal(50, Prefs.coins);
            Do("click Close");
            Assert.Equal(new[] { "已拥有", "激活", "300" }, Texts("BuyText"));

            Restart();
            StartRound();
            Assert.Equal((19f, 2), (Manager.Player.stats.speed, Manager.Player.stats.level));
        }

        [Fact]
        public void AchievementsShowBestRecords()
        {
            Prefs.bestKill = 12;
            Prefs.bestScore = 345;
            Prefs.bestLevel = 3;
            Do("click Achievements");
            Assert.Equal(("12", "345", "3"), (Text("BestKills"), Text("BestScore"), Text("BestLevel")));
            // Rate opens the store page, saves use_rated as 1 and hides the button, which stays
            // hidden when the panel opens again.
            Do("click Rate");
            Assert.False(Shows("button  Rate"));
            Assert.Contains("open url: https://example.com/store/angry-cube-sticks", output.ToString());
            Assert.Equal(1, PlayerPrefs.GetInt("use_rated", 0));
            Do("click Achievements");
            Do("click Home");
            Assert.False(Shows("button  Rate"));
            Do("click Achievements");
            Do("click Start");
            Do("wait 1");
            Assert.True(Shows("button  Go") && !Shows("button  Play"));
        }
    }
}
