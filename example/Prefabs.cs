// The prefabs and assets, built once and kept across scene loads as Unity's assets are.
using MIRINO;
using MIRINO.AngryCubeSticks;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scene
    {
        /// <summary>
        /// Makes a named child of the prefab root carrying a T and returns the T. s_prefabs must
        /// already exist, so every call comes after the root is made at the top of BuildPrefabs.
        /// </summary>
        static T Prefab<T>(string name) where T : Component { return Add<T>(Obj(name, s_prefabs.transform)); }

        static void BuildPrefabs()
        {
            // The root stays inactive and survives scene loads. Its children therefore never wake,
            // even after Activate sets each of them active. Build calls this method only when
            // s_prefabs is missing.
            s_prefabs = new GameObject("Prefabs");
            s_prefabs.SetActive(false);
            Object.DontDestroyOnLoad(s_prefabs);

            s_map = Prefab<Map>("Map");
            // The spawn point sits at (8.5, -3.5) relative to the map.
            s_map.spawnPoint = Obj("SpawnPoint", s_map.transform, 8.5f, -3.5f).transform;
            Add<SpritesAutoOrder>(s_map.gameObject).renderers = new[] { Add<SpriteRenderer>(Obj("MapBackground", s_map.transform)) };

            // There is one player prefab per id. Build reuses these ids as shop item ids and
            // sprite names, and shop item i sells player i.
            string[] ids = { "Cube_Red", "Cube_Blue", "Cube_Gold" };
            s_players = new Player[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                Player p = Prefab<Player>("Player_" + ids[i]);
                Add<Rigidbody2D>(p.gameObject);
                // Each player gets its own stats instance, so changing one player's stats leaves
                // the others untouched.
                p.stats = ScriptableObject.CreateInstance<PlayerStats>();
                p.stats.id = ids[i];
                p.stats.maxLevel = 5;
                // Speed grows by 2 per player: 15 for the first id, 17 for the second and 19 for
                // the third.
                p.stats.speed = 15 + 2 * i;
                p.stats.powerUpEnergy = 50;
                p.stats.powerUpTime = 3;
                p.stats.powerUpSpeed = 25;
                p.stats.level = 1;
                p.stats.speedUp = 2;
                p.stats.powerUpTimeUp = 0.5f;
                p.stats.upgradePrice = 50;
                p.stats.upgradePriceUp = 25;
                p.checkHitGroundDistance = 0.6f;
                p.damageRange = 0.8f;
                p.graphic = Add<SpriteRenderer>(Obj("Graphic_" + ids[i], p.transform));
                p.damagePoint = Obj("DamagePoint", p.transform, 0, -0.5f).transform;
                // These tags must match the tag Build gives the ground object and the tag every
                // enemy prefab below carries.
                p.groundTag = "Ground";
                p.enemyTag = "Enemy";
                p.attackLayer = AttackLayer;
                p.idleLayer = IdleLayer;
                p.groundLayer = GroundLayer;
                // This is the name of the ground-hit pool that Build registers.
                p.groundHixVfx = "GroundHitVfx";
                // The player starts on the attack layer, 8. The idle layer is 9 and the ground
                // layer 10.
                p.gameObject.layer = AttackLayer;
                s_players[i] = p;
            }

            // Four enemy prefabs are made, one for each EnemyType value from 0 to 3.
            s_enemies = new Enemy[4];
            for (int i = 0; i < 4; i++)
            {
                // The object is named after its EnemyType, and Build registers each enemy pool
                // under this object's name.
                GameObject go = Obj(((EnemyType)i).ToString(), s_prefabs.transform);
                go.tag = "Enemy";
                Add<BoxCollider2D>(go);
                Add<Rigidbody2D>(go);
                Add<SpriteRenderer>(go);
                Enemy e = Add<Enemy>(go);
                e.type = (EnemyType)i;
                // Even types (0 and 2) are drawn facing left, and odd types (1 and 3) facing
                // right.
                e.spriteFacing = i % 2 == 0 ? Facing.LEFT : Facing.RIGHT;
                e.speed = 2;
                e.minScoreBonus = 10;
                e.maxScoreBonus = 15;
                e.minCoinsBonus = 3;
                e.maxCoinsBonus = 6;
                e.coinsSpawn = 3;
                e.explodeForce = 3;
                e.minEnergyBonus = 10;
                e.maxEnergyBonus = 20;
                // These pool names are looked up at run time, and each must match a Pooler name
                // that Build registers.
                e.coinPool = "Coin";
                e.deathVfx = "DeathVfx";
                e.scorePopup = "ScorePopup";
                s_enemies[i] = e;
            }

            s_coin = Obj("Coin", s_prefabs.transform);
            Add<SpriteRenderer>(s_coin);
            // The coin's rb field points at the Rigidbody2D on its own object.
            Add<Coin>(s_coin).rb = Add<Rigidbody2D>(s_coin);

            // Each effect prefab is named after the pool Build registers for it. It gets a clip
            // named by the second argument.
            s_spawnVfx = Vfx("SpawnVfx", "spawn");
            s_deathVfx = Vfx("DeathVfx", "death");
            s_groundVfx = Vfx("GroundHitVfx", "groundHit");

            ScorePopup popup = Prefab<ScorePopup>("ScorePopup");
            popup.scoreText = Label("ScorePopupText", popup.transform);
            s_popup = popup.gameObject;

            // The goal dialog and the game HUD's goal grid share this one goal row prefab.
            s_goalItem = Prefab<GoalGridItem>("GoalGridItem");
            s_goalItem.enemyHudIcon = Add<Image>(Obj("EnemyIcon", s_goalItem.transform));
            s_goalItem.goalInfoText = Label("GoalInfo", s_goalItem.transform);

            s_shopItem = Prefab<ShopGridItem>("ShopGridItem");
            s_shopItem.hudIcon = Add<Image>(Obj("ShopIcon", s_shopItem.transform));
            s_shopItem.buyBtn = Btn("Buy", s_shopItem.transform);
            s_shopItem.buyBtnText = Label("BuyText", s_shopItem.buyBtn.transform);
            s_shopItem.infoBtn = Btn("Info", s_shopItem.transform);
            // Active buttons get yellow text on a green image, and normal buttons get white text
            // on a grey image.
            s_shopItem.btnTxtActiveColor = new Color(1, 1, 0);
            s_shopItem.btnTxtNormalColor = new Color(1, 1, 1);
            s_shopItem.btnImgActiveColor = new Color(0, 0.6f, 0);
            s_shopItem.btnImgNormalColor = new Color(0.3f, 0.3f, 0.3f);

            s_statItem = Prefab<StatGridItem>("StatGridItem");
            s_statItem.statInfoText = Label("Stat", s_statItem.transform);
            s_statItem.upValueInfo = Obj("UpValue", s_statItem.transform);
            s_statItem.upValueInfoText = Add<Text>(s_statItem.upValueInfo);

            var goal = Prefab<GoalDialog>("GoalDialog");
            goal.dialogType = DialogType.Goal;
            goal.title = Add<TextMeshProUGUI>(Obj("Title", goal.transform));
            goal.goalGrid = Obj("GoalDialogGrid", goal.transform).transform;
            goal.gridItem = s_goalItem;
            // Each of these buttons gets a persistent onClick listener bound to the dialog
            // component on the same prefab.
            Btn("Go", goal.transform, goal.Go);
            Btn("Home", goal.transform, goal.Home);

            var over = Prefab<GameoverDialog>("GameoverDialog");
            over.dialogType = DialogType.Gameover;
            over.killedValueText = Label("Killed", over.transform);
            over.scoreValueText = Label("FinalScore", over.transform);
            over.levelValueText = Label("FinalLevel", over.transform);
            Btn("Home", over.transform, over.BackToHome);
            Btn("Replay", over.transform, over.Replay);
            Btn("Revive", over.transform, over.Revive);

            var pause = Prefab<PauseDialog>("PauseDialog");
            pause.dialogType = DialogType.Pause;
            pause.musicSlider = Add<Slider>(Obj("Music", pause.transform));
            // Each slider reports changes to its pause-dialog handler through a persistent
            // listener. Setting a slider's value, as Program's slide command does, raises
            // onValueChanged and so reaches that handler.
            UnityEventTools.AddPersistentListener(pause.musicSlider.onValueChanged, pause.OnMusicChange);
            pause.soundSlider = Add<Slider>(Obj("Sound", pause.transform));
            UnityEventTools.AddPersistentListener(pause.soundSlider.onValueChanged, pause.OnSoundChange);
            Btn("Resume", pause.transform, pause.Resume);
            Btn("Home", pause.transform, pause.BackHome);

            var shop = Prefab<ShopDialog>("ShopDialog");
            shop.dialogType = DialogType.Shop;
            shop.shopGrid = Obj("ShopGrid", shop.transform).transform;
            shop.gridItem = s_shopItem;
            // The More button gets no listener, and only its GameObject is kept.
            shop.More = Btn("More", shop.transform).gameObject;
            Btn("Close", shop.transform, shop.Close);

            var info = Prefab<ShopItemInfoDialog>("ShopItemInfoDialog");
            info.dialogType = DialogType.ShopItemInfo;
            info.hudIcon = Add<Image>(Obj("InfoIcon", info.transform));
            info.statGrid = Obj("StatGrid", info.transform).transform;
            info.gridItem = s_statItem;
            info.buyItemBtn = Btn("Buy", info.transform, info.BuyItem);
            info.upgrateBtn = Btn("Upgrade", info.transform, info.UpgradeItem);
            // The upgrade label is a child of the upgrade button.
            info.upgradeBtnText = Label("UpgradeText", info.upgrateBtn.transform);
            Btn("Close", info.transform, info.Close);

            var achievement = Prefab<AchievementDialog>("AchievementDialog");
            achievement.dialogType = DialogType.Achievement;
            achievement.killedValueText = Label("BestKills", achievement.transform);
            achievement.scoreValueText = Label("BestScore", achievement.transform);
            achievement.levelValueText = Label("BestLevel", achievement.transform);
            Btn("Start", achievement.transform, achievement.StartGame);
            Btn("Home", achievement.transform, achievement.BackToHome);
            Btn("Rate", achievement.transform, achievement.Rate);

            // Build hands this same array to the DialogController of every scene it builds.
            s_dialogs = new Dialog[] { goal, over, pause, shop, info, achievement };
        }

        /// <summary>
        /// Makes an effect prefab with its own AudioSource and an AudioClip named after sound. It
        /// returns the GameObject, which Build registers as a pool prefab.
        /// </summary>
        static GameObject Vfx(string name, string sound)
        {
            Vfx vfx = Prefab<Vfx>(name);
            vfx.aus = Add<AudioSource>(vfx.gameObject);
            vfx.sound = Clip(sound);
            return vfx.gameObject;
        }
    }
}
