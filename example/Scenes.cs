// The example's scenes, built as Unity would load them: the objects and components that the
// game's scripts look up or are given, with their Inspector values. Prefabs are blank placeholders:
// named objects with the components and children the scripts use, and a box where things touch.
using Assets.SampleScene;
using Assets.Scripts.PursuitZombieGame;
using Assets.Scripts.PursuitZombieGame.Battle;
using Assets.Scripts.PursuitZombieGame.Battle.Bullet;
using Assets.Scripts.PursuitZombieGame.Battle.Obstacle;
using Assets.Scripts.PursuitZombieGame.Battle.People;
using Assets.Scripts.PursuitZombieGame.Battle.Soldier;
using Assets.Scripts.PursuitZombieGame.Battle.Zombie;
using Assets.Scripts.PursuitZombieGame.UI;
using Assets.Scripts.PursuitZombieMain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Host calls each builder by its scene name. Once the builder returns, the scene's live
    /// components that have not yet had Awake are woken, while inactive objects wait until they are
    /// shown.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // These names are the ones Host.Load and SceneManager.LoadScene take. Any other name
            // throws when the scene would be built.
            Host.Register("Main", BuildMain);
            Host.Register("game_0", BuildGame);
        }

        private static void BuildMain()
        {
            GameObject ads = Make("Ads");
            ads.AddComponent<Ads>();
            ads.AddComponent<UMeng>();
            // When an EventSystem exists, a click through Host.Click sets its selected object to
            // the clicked button.
            Make("EventSystem").AddComponent<EventSystem>();

            // The canvas is a root, so its buttons have paths such as "MainCanvas/Main/btnStart"
            // for Host.Find and the click command.
            Transform canvas = Make("MainCanvas").transform;
            Transform main = Make("Main", canvas).transform;
            // A non-empty label gives the button a Text child named "Text" that carries Language.
            // The Language at 126 is found through it.
            Button start = Button(main, "btnStart", "Start");
            Button(main, "btnExplain", "About");
            Button(main, "btnUpgrade", "Upgrade");
            Button(main, "btnItem", "Props");
            Label(Make("Coin", main).transform, "Text", "0");
            Transform bullet = Make("bullet", main).transform;
            // btnUpgradeLife gets no "Text" child, only an empty coinText label.
            Label(Button(bullet, "btnUpgradeLife").transform, "coinText", "");
            Make("lifeSlider", bullet).AddComponent<Slider>();
            // Wired as in the Inspector: a Language component's ChangeLanguage with the language's number.
            Language language = start.transform.Find("Text").GetComponent<Language>();
            // The enum gives Chinese the number 6 and English 10, so these buttons pass 6 or 10.
            // Both lambdas hold the one Language found on btnStart's label.
            Button(main, "btnChinese").onClick.AddListener(() => language.ChangeLanguage((int)SystemLanguage.Chinese));
            Button(main, "btnEnglish").onClick.AddListener(() => language.ChangeLanguage((int)SystemLanguage.English));
            Button reward = Button(main, "btnReward");
            // txtCoin is the child that ChangeCoinText names at 159.
            Label(reward.transform, "txtCoin", "");

            // The panel starts inactive, so the AboutUI on its Text child is not woken until the
            // panel is shown.
            Label(Panel(canvas, "Explain"), "Text", "").gameObject.AddComponent<AboutUI>();
            Transform upgrade = Panel(canvas, "Upgrade");
            // Both arrays are read by the same index from 0 to 4, so each needs five entries. name
            // and skill carry Language, so these English strings serve as its keys.
            string[] names = { "Ranger", "Lightning", "Shotgun", "Crack", "Commander" };
            string[] skills = { "snap shot", "bullet ejection", "Shotgun shot", "dartle", "Missile tracking" };
            for (int i = 0; i < 5; i++)
            {
                // The paths are, for example, "MainCanvas/Upgrade/soldier2/btnUp". Each btnUp
                // holds two plain labels, gradetxt and Text.
                Transform soldier = Make("soldier" + i, upgrade).transform;
                Label(Make("lock", soldier).transform, "Numtxt", "");
                Transform up = Button(soldier, "btnUp").transform;
                Label(up, "gradetxt", "");
                Label(up, "Text", "");
                Label(soldier, "name", names[i], true);
                Label(soldier, "skill", skills[i], true);
            }
            Transform item = Panel(canvas, "Item");
            // This makes Item0 and Item1, each with a Buy button and a txtCount label.
            for (int i = 0; i < 2; i++)
            {
                Transform it = Make("Item" + i, item).transform;
                Button(it, "btnUpgrade", "Buy");
                Label(it, "txtCount", "");
            }
            // The label exists but is hidden at start.
            Label(canvas, "txtNoMoney", "No money").gameObject.SetActive(false);

            GameObject ui = Make("MainUI");
            ui.AddComponent<PursuitZombieMainUI>();
            RewardedVideoUI rewarded = ui.AddComponent<RewardedVideoUI>();
            // This is a one-element array holding the btnReward button built above.
            rewarded.BtnRewardAds = new[] { reward };
            rewarded.ChangeCoinText = "txtCoin";
            ui.AddComponent<IdleAds>();
        }

        private static void BuildGame()
        {
            Make("EventSystem").AddComponent<EventSystem>();
            Transform canvas = Make("GameCanvas").transform;
            Transform main = Make("Main", canvas).transform;
            // With no label argument, btnPause gets no Text child.
            Button(main, "btnPause");
            Label(Make("money", main).transform, "Text", "0");
            Transform items = Make("Item", main).transform;
            // The label "" gives item0 an empty Text child without Language. A null label would
            // give no child at all.
            Button item0 = Button(items, "item0", "");
            item0.gameObject.AddComponent<Image>();
            item0.gameObject.AddComponent<PursuitZombieCooling>();
            Button(items, "item1", "");
            // This Image becomes FireProgress.Progress at 191.
            Image progress = Make("Progress", main).AddComponent<Image>();
            Text warning = Label(main, "Warning", "Warning: bullets fired in succession are quickly lightening");
            Text infinite = Label(main, "Infinite", "Bullet Infinite");
            infinite.gameObject.SetActive(false);
            Text score = Label(main, "score", "0");
            Text best = Label(main, "bestScore", "0");
            // Gameover and Pause are made inactive directly rather than through Panel, so they
            // have no btnClose.
            Transform over = Make("Gameover", canvas, false).transform;
            Button(over, "btnAgain");
            Label(over, "Coin", "0");
            Transform pause = Make("Pause", canvas, false).transform;
            Button(pause, "btnContinue");
            Button(pause, "btnRestart");
            Button(pause, "btnMain");

            Make("GameUI").AddComponent<PursuitZombieGameUI>();
            FireProgress fire = Make("FireProgress").AddComponent<FireProgress>();
            fire.Progress = progress;
            fire.Warning = warning.gameObject;
            fire.InfiniteUI = infinite.gameObject;
            PursuitZombieScores scores = Make("Scores").AddComponent<PursuitZombieScores>();
            // Each array holds the single score Text built above.
            scores.Scores = new[] { score };
            scores.BestScores = new[] { best };
            // BuildList makes prefabs through Host.Prefab. These stay outside the scene until they
            // are instantiated.
            BuildList();

            GameObject player = Make("Player");
            player.AddComponent<PursuitZombiePlayer>();
            // Shoot and Soldiers are empty children of the player.
            Make("Shoot", player.transform);
            Make("Soldiers", player.transform);
            // Lowering the roads by 0.05 puts the top of a road prefab, 0.1 high, at y 0.
            Make("Roads").AddComponent<PursuitZombieRoads>().transform.position = new Vector3(0, -0.05f, 0);

            GameObject zombies = Make("ZombieCreate");
            zombies.AddComponent<ZombieCreate>();
            GameObject born = Make("Born", zombies.transform);
            born.AddComponent<ZombiesBorn>();
            // Born sits 20 units ahead of ZombieCreate and is stretched three times along x.
            born.transform.localPosition = new Vector3(0, 0, 20);
            born.transform.localScale = new Vector3(3, 1, 1);
            Make("Zombies", zombies.transform);
            Make("DeadFxs", zombies.transform);

            // The spawn points keep ahead of the player as the zombies' are.
            GameObject obstacles = Make("CreateObstacles");
            obstacles.AddComponent<CreateObstacles>();
            GameObject points = Make("Born", obstacles.transform);
            points.AddComponent<ZombiesBorn>();
            // x takes the values -2, 0 and 2, which gives three points 15 units ahead.
            for (int x = -2; x <= 2; x += 2) Make("point", points.transform).transform.localPosition = new Vector3(x, 0, 15);
            Make("Obstacles", obstacles.transform);
            Make("DeadFxs", obstacles.transform);

            GameObject peoples = Make("CreatePeoples");
            peoples.AddComponent<CreatePeoples>();
            // Unlike the other two Born objects, this one has no ZombiesBorn and stays at the
            // parent's origin.
            Make("Born", peoples.transform);
            Make("DeadFxs", peoples.transform);

            Make("SoldierBullets").AddComponent<SoldierBullets>();
            Make("SoldierBulletBombs").AddComponent<SoldierBulletBombs>();
            Make("SoldierFires").AddComponent<SoldierFires>();

            GameObject camera = Make("MainCamera");
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 8, -8);
            // From (0, 8, -8) toward (0, 0, 6), the camera drops 8 while moving 14 ahead, which
            // tilts it about 29.7 degrees below the horizontal.
            camera.transform.LookAt(new Vector3(0, 0, 6));
            camera.AddComponent<PursuitZombieCamera>().Target = player.transform;
        }

        private static void BuildList()
        {
            PursuitZombieList list = Make("PursuitZombieList").AddComponent<PursuitZombieList>();
            GameObject road = Host.Prefab("road");
            // This makes the road 6 wide, 0.1 high and 20 long. The renderer's bounds and the
            // default collider, a unit box, both scale to that size.
            road.transform.localScale = new Vector3(6, 0.1f, 20);
            road.AddComponent<MeshRenderer>();
            road.AddComponent<BoxCollider>();
            list.Roads = new[] { road };

            list.Soldiers = new PzSoldier[5];
            for (int i = 0; i < 5; i++)
            {
                // Each soldier is a 0.5-wide box on the ground.
                GameObject soldier = Body("soldier" + i, 0.5f);
                SoldierAI ai = soldier.AddComponent<SoldierAI>();
                ai.LeftFirePoint = FirePoint(soldier, "LeftFirePoint", -0.2f);
                ai.RightFirePoint = FirePoint(soldier, "RightFirePoint", 0.2f);
                GameObject bullet = Host.Prefab("bullet" + i);
                // Soldier 1's bullet flashes and soldier 4's traces. The other three have no
                // effect.
                bullet.AddComponent<SoldierBullet>().Effect = i == 1 ? EffectType.Flash : i == 4 ? EffectType.Trace : EffectType.None;
                bullet.AddComponent<SoldierBulletCollider>();
                // Each bullet has a 0.2 cube around its origin where it touches things.
                bullet.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                // Each soldier's hit effect, hit0 to hit4, is despawned after 0.5.
                list.Soldiers[i] = new PzSoldier { Avatar = soldier, Bullet = bullet, BulletBoom = Fx("hit" + i, 0.5f) };
            }

            // Hp and coin rise across the four kinds: 10/1, 30/3, 60/5 and 100/10.
            list.Zombies = new[] { Zombie("zombie", 10, 1) };
            list.Boss1 = new[] { Zombie("zombieBoss1", 30, 3) };
            list.Boss2 = new[] { Zombie("zombieBoss2", 60, 5) };
            list.Boss3 = new[] { Zombie("zombieBoss3", 100, 10) };
            list.Obstacles = new[] { Body("obstacle", 1.5f) };
            list.Peoples = new[] { Body("people", 0.5f) };
            list.FireFx = Host.Prefab("FireFx");
            // FireFx gets SoldierFireFx with its own ShowTime, not BattlePoolDespawn as Fx gives.
            list.FireFx.AddComponent<SoldierFireFx>().ShowTime = 0.1f;
            list.ZombieDeadFx = Fx("ZombieDeadFx", 1);
            list.ObstacleBombFx = Fx("ObstacleBombFx", 1);
            list.PeopleDeadFx = Fx("PeopleDeadFx", 1);
            // The invincible effect lasts 3, against 1 for the other effects.
            list.InvincibleFx = Fx("InvincibleFx", 3);
        }

        private static GameObject Zombie(string name, int hp, int coin)
        {
            GameObject zombie = Body(name, 0.8f);
            ZombieAI ai = zombie.AddComponent<ZombieAI>();
            ai.Hp = hp;
            ai.Coin = coin;
            GameObject bar = Make("HpBar", zombie.transform);
            // The bar sits at 1.3, just above the top of the one-unit-high box.
            bar.transform.localPosition = new Vector3(0, 1.3f, 0);
            bar.AddComponent<PursuitZombieHpBar>();
            Make("Bar", bar.transform).AddComponent<SpriteRenderer>();
            return zombie;
        }

        // A prefab standing on the ground in a box of the given width, one unit high.
        private static GameObject Body(string name, float width)
        {
            GameObject go = Host.Prefab(name);
            BoxCollider box = go.AddComponent<BoxCollider>();
            // At scale 1, the box spans y from 0 to 1. A width of 0.8 spans x and z from -0.4 to
            // 0.4.
            box.center = new Vector3(0, 0.5f, 0);
            box.size = new Vector3(width, 1, width);
            return go;
        }

        private static Transform FirePoint(GameObject soldier, string name, float x)
        {
            GameObject point = Make(name, soldier.transform);
            // Fire points sit 0.5 up and 0.5 forward, and FirePoint's x puts them 0.2 either side.
            point.transform.localPosition = new Vector3(x, 0.5f, 0.5f);
            point.AddComponent<SoldierHideFirePoint>();
            return point.transform;
        }

        private static GameObject Fx(string name, float showTime)
        {
            GameObject fx = Host.Prefab(name);
            // ShowTime is the value that BattlePoolDespawn receives for each effect.
            fx.AddComponent<BattlePoolDespawn>().ShowTime = showTime;
            return fx;
        }

        // An inactive panel with its close button.
        private static Transform Panel(Transform canvas, string name)
        {
            // The close button is made active inside the inactive panel, so it becomes clickable
            // once the panel is shown.
            Transform panel = Make(name, canvas, false).transform;
            Button(panel, "btnClose");
            return panel;
        }

        private static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // With no parent, the object stays a root of the scene.
            if (parent != null) go.transform.SetParent(parent);
            // An object made inactive keeps itself and its children from being woken when the
            // build ends.
            go.SetActive(active);
            return go;
        }

        private static Text Label(Transform parent, string name, string text, bool language = false)
        {
            Text label = Make(name, parent).AddComponent<Text>();
            label.text = text;
            if (language) label.gameObject.AddComponent<Language>();
            return label;
        }

        // A button; with a label, a Text child carrying Language, in English as the dictionary keys are.
        private static Button Button(Transform parent, string name, string label = null)
        {
            Button button = Make(name, parent).AddComponent<Button>();
            // A null label adds no child. "" adds a plain Text. Any other text adds a Text with
            // Language.
            if (label != null) Label(button.transform, "Text", label, label != "");
            return button;
        }
    }
}
