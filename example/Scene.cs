// The host's part: builds in code what scene 0 and the prefabs would hold in Unity, with only
// what the game's scripts read.
using System.Collections.Generic;
using MIRINO;
using MIRINO.AngryCubeSticks;
using MIRINO.SPM;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        /// <summary>
        /// These are the layer numbers given to players and to the ground.
        /// </summary>
        const int AttackLayer = 8, IdleLayer = 9, GroundLayer = 10;
        /// <summary>
        /// Holds every object made by Obj since the last Activate, which turns them all on at once.
        /// </summary>
        static readonly List<GameObject> s_built = new List<GameObject>();
        static GameObject s_prefabs;
        static Map s_map;
        static Player[] s_players;
        static Enemy[] s_enemies;
        /// <summary>
        /// These are prefab roots that Build hands to PoolersManager as pool prefabs.
        /// </summary>
        static GameObject s_coin, s_popup, s_spawnVfx, s_deathVfx, s_groundVfx;
        static GoalGridItem s_goalItem;
        static ShopGridItem s_shopItem;
        static StatGridItem s_statItem;
        static Dialog[] s_dialogs;

        // Registers scene 0's builder and loads it; the first frame builds and starts it.
        public static void Start()
        {
            UnityEngine.SceneManagement.SceneManager.builder = Build;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Frames.Step();
        }

        /// <summary>
        /// Each object is created inactive and recorded in s_built, so none of its components wake
        /// while its fields are still being filled. x and y are relative to the parent, or are
        /// world coordinates when parent is null.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y);
            s_built.Add(go);
            return go;
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        static Text Label(string name, Transform parent, float x = 0, float y = 0)
        {
            return Add<Text>(Obj(name, parent, x, y));
        }

        /// <summary>
        /// A button is an Image plus a Button on one object. When call is given, it becomes a
        /// persistent onClick listener, which Program's click command fires through onClick.Invoke.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityAction call = null)
        {
            GameObject go = Obj(name, parent);
            Add<Image>(go);
            Button b = Add<Button>(go);
            if (call != null) UnityEventTools.AddPersistentListener(b.onClick, call);
            return b;
        }

        static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        /// <summary>
        /// The index is never read, so every scene load builds the same scene. The prefabs are
        /// built only on the first load, because later loads find s_prefabs still alive.
        /// </summary>
        static void Build(int index)
        {
            if (!s_prefabs) BuildPrefabs();

            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            // The camera also holds the ad script, which grants 100 coins as its coin reward.
            Add<ExampleScript>(cam).coinsReward = 100;

            GameObject dialogCanvas = Obj("DialogCanvas");
            Add<Canvas>(dialogCanvas);
            Add<DDOLCameraUI>(dialogCanvas);

            var game = Add<GameManager>(Obj("GameManager"));
            game.maps = new[] { s_map };
            // Build registers each enemy pool under its prefab's EnemyType name, so these strings
            // must equal those names for a lookup by them to find a pool.
            game.enemyPools = new[] { "Monster_01", "Monster_02", "Monster_03", "Monster_04" };
            game.spawnVfx = "SpawnVfx";
            game.playerSpawnOffset = new Vector2(4, -1);
            game.spawnRate = 1.5f;
            game.enemySpeed = 2f;
            game.enemySpeedUp = 0.2f;
            game.spawnRateUp = 0.1f;

            var main = Add<MainGUIController>(Obj("MainGUIController"));
            Transform canvas = Obj("Canvas").transform;
            GameObject home = Obj("HomeGUI", canvas);
            Btn("Play", home.transform, game.StartGame);
            Btn("Achievements", home.transform, main.ShowAchievementDialog);

            GameObject hud = Obj("GameGUI", canvas);
            var gui = Add<GameGUIManager>(Obj("GameGUIManager"));
            gui.gameUI = hud;
            gui.menuUI = home;
            gui.scoreText = Label("Score", hud.transform, -2, 4.5f);
            gui.coinsCountingText = Label("Coins", hud.transform, 8, 4.5f);
            GameObject coinIcon = Obj("CoinIcon", hud.transform);
            Add<RectTransform>(coinIcon).sizeDelta = new Vector2(0.5f, 0.5f);
            coinIcon.transform.localPosition = new Vector3(7, 4.5f);
            gui.coinHudIcon = Add<Image>(coinIcon);
            Add<Animation>(coinIcon);
            gui.levelCountingText = Label("Level", hud.transform, 2, 4.5f);
            GameObject filler = Obj("LevelFiller", hud.transform, 2, 4);
            gui.levelFiller = Add<ImageFilled>(filler);
            gui.levelFiller.filledImg = Add<Image>(Obj("LevelFill", filler.transform));
            // TimerText sits on the same object as the Timer label's Text.
            gui.timerText = Add<TimerText>(Label("Timer", hud.transform, 0, 4.5f).gameObject);
            gui.goalGrid = Obj("GoalGrid", hud.transform, 5, 3.5f).transform;
            gui.goalGridItem = s_goalItem;
            GameObject infos = Obj("GameInfos", hud.transform);
            gui.gameInfos = Add<RectTransform>(infos);
            gui.gameInfos.sizeDelta = new Vector2(4, 1);
            infos.transform.localPosition = new Vector3(-6, 4);
            var pad = Add<GamePadManager>(Obj("GamePadManager"));
            Btn("Attack", hud.transform, pad.Attack);
            gui.powerUpButton = Btn("PowerUp", hud.transform, pad.PowerUp);
            // Taken out of s_built, the power-up button is skipped by Activate and starts hidden.
            s_built.Remove(gui.powerUpButton.gameObject);
            Btn("Pause", hud.transform, gui.ShowPauseDialog);
            Btn("Shop", hud.transform, gui.ShowShopDialog);

            GameObject homeMap = Obj("HomeMap");
            Add<SpriteRenderer>(homeMap);

            main.HomeGUI = home;
            main.GameGUI = hud;
            main.HomeMap = homeMap;

            var quest = Add<QuestManager>(Obj("QuestManager"));
            quest.timeStep = 10;
            quest.minStep = 2;
            quest.maxStep = 5;

            var shop = Add<ShopManager>(Obj("ShopManager"));
            // Shop item i sells player i, for 0, 100 and 300 in turn, and each item's sprite is
            // named after its id.
            int[] prices = { 0, 100, 300 };
            shop.shopItems = new ShopItem[3];
            for (int i = 0; i < 3; i++)
            {
                shop.shopItems[i] = new ShopItem { id = s_players[i].stats.id, price = prices[i], playerPrefab = s_players[i], hudSprite = new Sprite { name = s_players[i].stats.id } };
            }

            var dialogs = Add<DialogController>(Obj("DialogController"));
            dialogs.dialogs = s_dialogs;
            dialogs.dialogRoot = dialogCanvas.transform;

            GameObject audioObj = Obj("AudioController");
            var audio = Add<AudioController>(audioObj);
            audio.sfxAus = Add<AudioSource>(Obj("Sfx", audioObj.transform));
            audio.musicAus = Add<AudioSource>(Obj("Music", audioObj.transform));
            audio.sfxVolume = 0.8f;
            audio.musicVolume = 0.6f;
            audio.win = Clip("win");
            audio.lose = Clip("lose");
            audio.hitGround = Clip("hitGround");
            audio.upgradeSuccess = Clip("upgradeSuccess");
            audio.buySuccess = Clip("buySuccess");
            audio.backgroundMusic = Clip("music");

            Add<ConfigController>(Obj("ConfigController")).config = new Config { defaultLanguage = SystemLanguage.ChineseSimplified, storeUrl = "https://example.com/store/angry-cube-sticks" };

            var pools = Add<PoolersManager>(Obj("PoolersManager"));
            pools.poolers = new List<Pooler>();
            // Each enemy prefab gets a pool of 3 under its own name. PoolersManager.Spawn adds
            // objects beyond these sizes when all are in use.
            foreach (Enemy e in s_enemies) pools.poolers.Add(new Pooler { name = e.name, prefab = e.gameObject, size = 3 });
            pools.poolers.Add(new Pooler { name = "Coin", prefab = s_coin, size = 10 });
            pools.poolers.Add(new Pooler { name = "SpawnVfx", prefab = s_spawnVfx, size = 2 });
            pools.poolers.Add(new Pooler { name = "DeathVfx", prefab = s_deathVfx, size = 2 });
            pools.poolers.Add(new Pooler { name = "GroundHitVfx", prefab = s_groundVfx, size = 2 });
            // Every pool name that the prefabs' string fields and GameManager.spawnVfx refer to is
            // registered here.
            pools.poolers.Add(new Pooler { name = "ScorePopup", prefab = s_popup, size = 2 });

            Add<CinemachineController>(Obj("CinemachineController"));

            // The ground box is 20 wide and 1 high, centred at y = -4.5. Its top is therefore at y
            // = -4, and it spans x from -10 to 10.
            GameObject ground = Obj("Ground", null, 0, -4.5f);
            ground.layer = GroundLayer;
            ground.tag = "Ground";
            Add<BoxCollider2D>(ground).size = new Vector2(20, 1);

            // This 1-by-4 trigger centred at (-9.5, -3) covers x from -10 to -9 and y from -5 to
            // -1, at the ground's left end. It checks for the Enemy tag that the enemy prefabs
            // carry.
            GameObject edge = Obj("GameoverChecker", null, -9.5f, -3);
            var edgeBox = Add<BoxCollider2D>(edge);
            edgeBox.isTrigger = true;
            edgeBox.size = new Vector2(1, 4);
            Add<GameoverChecker>(edge).enemyTag = "Enemy";

            // Activation comes last, after every field above has been set.
            Activate();
        }

        // Scene objects wake only once every field is set, as Unity loads a scene.
        static void Activate()
        {
            // The list is copied and cleared before anything wakes. The next Build then starts
            // from an empty list, and earlier objects are not activated again.
            GameObject[] built = s_built.ToArray();
            s_built.Clear();
            foreach (GameObject go in built) go.SetActive(true);
        }
    }
}
