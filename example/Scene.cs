/*
 * Builds the game's object graph in code: physics layer rules, the app object with its managers
 * and data tables, the player rig with camera and effects, the level and background part managers,
 * the main menu canvas with its windows, and the dialog canvas. Reusable originals are created
 * through Prefab under one inactive Prefabs root, so they stay out of play while fields elsewhere
 * still point at them. The static prefabs field is set inside Build and has to be set before any
 * Prefab call. Most objects come from Node, which parents without keeping world position. Sprites
 * and audio clips are empty objects that carry only a name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Kino;
using Kvant;
using UnityEngine.PostProcessing;

namespace Paradigm.Example
{
    /// <summary>
    /// Builds the objects that the game's scene holds, with the values an inspector would set.
    /// Prefabs sit under an inactive root; art is blank placeholders.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Layer numbers used below: walls go on Ground, whose mask the hook reads; decal pieces
        /// and the player body each have their own layer so the collision rules in Build can single
        /// them out.
        /// </summary>
        public const int LayerGround = 8, LayerDecal = 9, LayerPlayer = 10;

        /// <summary>
        /// Parent of every prefab; Build sets it before the first Prefab call, and every builder
        /// below depends on that.
        /// </summary>
        static Transform prefabs;

        public static void Build()
        {
            // Decal pieces collide with neither each other nor the player body; other layer pairs
            // are left as they are.
            Physics2D.IgnoreLayerCollision(LayerDecal, LayerDecal, true);
            Physics2D.IgnoreLayerCollision(LayerDecal, LayerPlayer, true);

            // The app object comes first, so its Awake and Start run before the rest.
            GameObject app = new GameObject("CoreAppControl");
            CoreAppControl control = app.AddComponent<CoreAppControl>();
            // The root is made inactive at once, so every prefab added under it later is inactive
            // in the hierarchy and stays out of play.
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);

            // Chained assignment: the same component is stored on the control and kept in a local
            // for the level setup further down.
            GameManager gameManager = control.GameManager = app.AddComponent<GameManager>();
            gameManager.typeStateGame = GameManager.TStateGame.Home;
            control.DataBase = BuildDataBase(app);
            control.CoreSound = BuildSound(app);
            app.AddComponent<InputManager>();
            CoreAdMob adMob = app.AddComponent<CoreAdMob>();
            adMob.appId = "app";
            adMob.interstitialId = "interstitial";
            adMob.rewardId = "reward";
            app.AddComponent<PurchaseManager>();

            BuildPlayer();
            // A null parent makes the level manager a scene root.
            PartLevelManager level = Node("Level", null).AddComponent<PartLevelManager>();
            level.listPart.Add(BuildPart());
            PartManager background = Node("Background", null).AddComponent<PartManager>();
            // Marks this manager as the background; it keeps 4 parts of length 40, while the level
            // manager keeps its own defaults.
            background.background = true;
            background.countPart = 4;
            background.lengthPart = 40;
            PartLevel backgroundPart = Prefab("BackgroundPart").AddComponent<PartLevel>();
            backgroundPart.gameObject.AddComponent<SpriteRenderer>();
            backgroundPart.gameObject.AddComponent<HierarhyColor>()._event = true;
            background.listPart.Add(backgroundPart);
            gameManager.levelManager = level;
            // Both managers go in the list, the level manager first and the background second.
            gameManager.listPartManager = new List<PartManager> { level, background };

            BuildMainMenu();
            control.DialogApp = BuildDialogs();
        }

        static DataBase BuildDataBase(GameObject app)
        {
            DataBase dataBase = app.AddComponent<DataBase>();
            // Two parallel arrays: indexes 0 to 3 become Money packs of 100, 300, 1000 and 5000 at
            // 0.99, 2.99, 7.99 and 19.99; index 4 becomes the Premium pack with value 0 at 4.99.
            int[] values = { 100, 300, 1000, 5000, 0 };
            float[] prices = { 0.99f, 2.99f, 7.99f, 19.99f, 4.99f };
            for (int i = 0; i < values.Length; i++)
            {
                dataBase.listBank.Add(new DataBank { type = i < 4 ? DataBank.TType.Money : DataBank.TType.Premium, value = values[i], price = prices[i] });
            }
            dataBase.exampleBlot = Prefab("Blot");
            dataBase.exampleBlot.AddComponent<SpriteRenderer>();
            dataBase.listBlots.Add(Blank("blot"));
            // Money and running bonuses are triggers; the obstacle below is built with trigger
            // false, so its collider is solid.
            dataBase.moneyObj = LabelPrefab("Soul", Label.TType.Money, true).gameObject;
            dataBase.runningObj = LabelPrefab("RunningBonus", Label.TType.Running, true).gameObject;
            dataBase.listObstance.Add(LabelPrefab("Obstacle", Label.TType.Obstacle, false));
            // One point prefab per kind, named after it, e.g. ShieldPoint and PortalPoint, each a
            // trigger.
            foreach (Label.TType type in new[] { Label.TType.Flappy, Label.TType.Shield, Label.TType.Gravity, Label.TType.Magnet, Label.TType.Swap, Label.TType.Portal })
            {
                dataBase.listPoints.Add(LabelPrefab(type + "Point", type, true));
            }
            for (int i = 0; i < 9; i++)
            {
                // Nine skins cycle through the first three modes: i % 3 gives 0, 1, 2, 0, 1, 2,
                // ..., so skins 0, 3 and 6 share mode 0.
                PlayerController.TGamePlay type = (PlayerController.TGamePlay)(i % 3);
                GameObject skin = Prefab("Skin" + i);
                skin.AddComponent<SpriteRenderer>();
                // The burst is a child of the skin, so it too lives under the inactive prefab
                // root.
                GameObject burst = Node("Burst", skin.transform, typeof(ParticleSystem));
                skin.AddComponent<ExplosionSouls>().exaplosionPrefab = burst;
                // Only skins 0 to 2 start bought; explosionCounter rises by one per tier of three
                // (2 for skins 0 to 2, 3 for 3 to 5, 4 for 6 to 8), and sizeMimick is 1 + i / 3
                // for Swap-mode skins and 0 for the rest.
                dataBase.listSkin.Add(new DataSkin { type = type, buy = i < 3, icon = Blank("skin" + i), prefab = skin, explosionCounter = 2 + i / 3, sizeMimick = type == PlayerController.TGamePlay.Swap ? 1 + i / 3 : 0 });
            }
            return dataBase;
        }

        static CoreSound BuildSound(GameObject app)
        {
            CoreSound sound = app.AddComponent<CoreSound>();
            // Sound effects and music each get their own AudioSource on a child of the app object;
            // only the music source loops.
            sound.sourceSounds = Node("SoundSource", app.transform).AddComponent<AudioSource>();
            sound.sourceMusics = Node("MusicSource", app.transform).AddComponent<AudioSource>();
            sound.sourceMusics.loop = true;
            sound.sourceMusics.clip = new AudioClip { name = "Music" };
            // One clip per enum value, named after it, so every sound type has an entry.
            foreach (CoreSound.TTypeSound type in Enum.GetValues(typeof(CoreSound.TTypeSound)))
            {
                sound.listSounds.Add(new CoreSound.DataSound { type = type, clip = new AudioClip { name = type.ToString() } });
            }
            return sound;
        }

        static void BuildPlayer()
        {
            GameObject root = Node("Player", null);
            PlayerController player = root.AddComponent<PlayerController>();
            CoreCamera coreCamera = root.AddComponent<CoreCamera>();
            SwapMovement swap = root.AddComponent<SwapMovement>();
            root.AddComponent<FlappyMovement>();
            root.AddComponent<GravityMovement>();
            player.magnedPole = root.AddComponent<MagnedPole>();

            // The body holds the physics: player.player points here, and Host.Touch reads this
            // rigidbody's velocity.
            GameObject body = Node("Body", root.transform, typeof(TriggerView2D));
            body.layer = LayerPlayer;
            Rigidbody2D rigidbody = body.AddComponent<Rigidbody2D>();
            // Starts not simulated and with zero gravity scale; per-mode gravity, mass and drag
            // are kept in listType.
            rigidbody.simulated = false;
            rigidbody.gravityScale = 0;
            body.AddComponent<CircleCollider2D>().radius = 0.5f;
            player.player = body.transform;

            // Three parallel arrays indexed by the mode number: mode i gets colors[i], startPos[i]
            // and gravity[i], so mode 1 has gravity 1.5 and starts at (-1.3, -0.75).
            Color[] colors = { new Color(0.3f, 0.8f, 1f), new Color(1f, 0.6f, 0.2f), new Color(0.7f, 0.3f, 1f) };
            Vector3[] startPos = { new Vector3(0, 1.5f, 0), new Vector3(-1.3f, -0.75f, 0), new Vector3(1.3f, -0.75f, 0) };
            float[] gravity = { 1f, 1.5f, 0f };
            for (int i = 0; i < 3; i++)
            {
                PlayerController.TGamePlay type = (PlayerController.TGamePlay)i;
                Transform content = Node(type.ToString(), body.transform).transform;
                // Each mode gets a content node named after it under the body, with a direction
                // pivot child named mode + "Dir"; id matches the loop index.
                player.listType.Add(new DataGamePlay { type = type, gravity = gravity[i], mass = 1, drag = 0.1f, startPos = startPos[i], id = i, content = content, contentDirPivot = Node(type + "Dir", content).transform, typeColor = colors[i] });
            }
            player.wigControl = Node("Wig", body.transform, typeof(WigController));

            coreCamera.rootCamera = Node("CameraRoot", root.transform).transform;
            // Camera chain is root, pivot, camera; the pivot sits 15 units back on z from the
            // root.
            coreCamera.pivotCamera = Node("CameraPivot", coreCamera.rootCamera).transform;
            coreCamera.pivotCamera.localPosition = new Vector3(0, 0, -15);
            GameObject camera = Node("Camera", coreCamera.pivotCamera, typeof(Camera), typeof(Vignette), typeof(PostProcessingBehaviour));
            player.camera = camera.GetComponent<Camera>();
            coreCamera.cameraShake = camera.AddComponent<CameraShake>();

            player.skillParent = Node("Skills", root.transform).transform;
            player.effectRunning = Node("EffectRunning", player.skillParent, typeof(ParticleSystem));
            player.effectMagned = Node("EffectMagned", player.skillParent, typeof(ParticleSystem));
            player.effectShield = Node("EffectShield", player.skillParent);
            // Running and magnet effects start hidden; the shield effect stays active but holds
            // five separate sprite children.
            player.effectRunning.SetActive(false);
            player.effectMagned.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                player.listShieldSpirit.Add(Node("Spirit" + i, player.effectShield.transform, typeof(SpriteRenderer)));
            }
            player.rediusMagned = 3;
            player.timerMagned = 5;

            // The switch effect, its decal and the small explosion are all prefabs, so they start
            // under the inactive root.
            player.exampleSwitchEffect = Prefab("SwitchEffect", typeof(ParticleSystem), typeof(HierarhyColor));
            GameObject decal = Prefab("SwitchDecal", typeof(HierarhyColor));
            RunHitDecal runHitDecal = decal.AddComponent<RunHitDecal>();
            GameObject smallExplosion = Prefab("SmallExplosion", typeof(ParticleSystem), typeof(HierarhyColor));
            // Six decal pieces on the Decal layer, so by the rules set in Build they pass through
            // each other and the player body; each starts inactive and is registered with
            // RunHitDecal through its rigidbody.
            runHitDecal.listDecal = new List<Rigidbody2D>();
            for (int i = 0; i < 6; i++)
            {
                GameObject piece = Node("Decal" + i, decal.transform, typeof(SpriteRenderer), typeof(HierarhyColor));
                piece.layer = LayerDecal;
                piece.AddComponent<CircleCollider2D>().radius = 0.3f;
                piece.AddComponent<HitDecal>().smallExplosion = smallExplosion;
                runHitDecal.listDecal.Add(piece.AddComponent<Rigidbody2D>());
                piece.SetActive(false);
            }
            player.exampleSwitchEffectDecal = decal;

            GameObject hook = Node("Hook", root.transform, typeof(DistanceJoint2D), typeof(LineRenderer));
            swap.hookTransform = hook.transform;
            // The hook joint is connected to the body's rigidbody.
            hook.GetComponent<DistanceJoint2D>().connectedBody = rigidbody;
            // A mask with only bit 8 set, value 256, which matches the layer of the walls built in
            // BuildPart.
            swap.Ground = 1 << LayerGround;
            swap.lerp = 0.3f;
        }

        /// <summary>
        /// A tunnel piece 20 long: ceiling and floor on the Ground layer, three slots between.
        /// </summary>
        static PartLevel BuildPart()
        {
            GameObject part = Prefab("Part");
            PartLevel partLevel = part.AddComponent<PartLevel>();
            // Ceiling at y 6 and floor at y -6, each centered at x 10 with a 20 by 2 box, so they
            // span x 0 to 20 of the part and leave a gap from -5 to 5; only the floor gets the
            // Floor component.
            foreach (float y in new[] { 6f, -6f })
            {
                GameObject wall = Node(y > 0 ? "Ceiling" : "Floor", part.transform, typeof(SpriteRenderer));
                wall.layer = LayerGround;
                wall.transform.localPosition = new Vector3(10, y, 0);
                wall.AddComponent<BoxCollider2D>().size = new Vector2(20, 2);
                if (y < 0)
                {
                    wall.AddComponent<Floor>();
                }
            }
            // Slot positions in part space: x 5, 10 and 15 at heights 3, -3 and 0, all inside the
            // gap between the walls.
            Vector3[] slots = { new Vector3(5, 3, 0), new Vector3(10, -3, 0), new Vector3(15, 0, 0) };
            for (int i = 0; i < slots.Length; i++)
            {
                GameObject slot = Node("Slot" + i, part.transform);
                slot.transform.localPosition = slots[i];
                partLevel.listSlots.Add(slot.AddComponent<ShieldDestroy>());
            }
            return partLevel;
        }

        static Label LabelPrefab(string name, Label.TType type, bool trigger)
        {
            GameObject prefab = Prefab(name, typeof(SpriteRenderer));
            Label label = prefab.AddComponent<Label>();
            label.type = type;
            // Relies on the enum's order: Obstacle and every kind numbered from Swap up get boxes,
            // 1 by 3 for obstacles and 1 by 10 for the rest; all other kinds get a default circle.
            if (type == Label.TType.Obstacle || type >= Label.TType.Swap)
            {
                BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
                box.size = type == Label.TType.Obstacle ? new Vector2(1, 3) : new Vector2(1, 10);
                // The trigger flag is applied to the box or circle alike, so the caller decides
                // whether the label is solid.
                box.isTrigger = trigger;
            }
            else
            {
                prefab.AddComponent<CircleCollider2D>().isTrigger = trigger;
            }
            if (type == Label.TType.Portal)
            {
                // A portal carries an exit child 8 units ahead of it on x.
                label.endPortal = Node("Exit", prefab.transform).transform;
                label.endPortal.localPosition = new Vector3(8, 0, 0);
            }
            return label;
        }

        static void BuildMainMenu()
        {
            GameObject root = Node("MainCanvas", null);
            CoreMainMenuUI menu = root.AddComponent<CoreMainMenuUI>();
            menu.mainCanvas = root.AddComponent<Canvas>();
            menu.imgBackground = Node("Background", root.transform).AddComponent<Image>();
            menu.backColorEnable = new Color(0.2f, 0.2f, 0.3f);
            menu.backColorDisable = new Color(0.05f, 0.05f, 0.1f);
            menu.txtMoney = Text("Money", root.transform, "");
            menu.floorAnim = Node("Floor", root.transform).AddComponent<Animator>();
            menu.imgBr = Node("BankBorder", root.transform).AddComponent<Image>();

            menu.floorToggleGroup = Node("Tabs", menu.floorAnim.transform).AddComponent<ToggleManagerUI>();
            // Tab order is fixed: index 4 is the bank and index 5 the manual, which the lines
            // after the loop read by number.
            string[] tabs = { "TabMainMenu", "TabSkills", "TabShop", "TabSettings", "TabBank", "TabManual" };
            foreach (string tab in tabs)
            {
                Button button = ButtonNode(tab, menu.floorToggleGroup.transform);
                ToggleUI toggle = button.gameObject.AddComponent<ToggleUI>();
                // Each toggle's Active child holds a "chosen" text and starts hidden.
                toggle.active = Node("Active", button.transform);
                Text("Mark", toggle.active.transform, "chosen");
                toggle.active.SetActive(false);
                menu.floorToggleGroup.listToggle.Add(toggle);
            }
            menu.buttonBank = menu.floorToggleGroup.listToggle[4].GetComponent<Button>();
            menu.imgBank = menu.buttonBank.GetComponent<Image>();
            menu.manualButton = menu.floorToggleGroup.listToggle[5].gameObject;

            // Windows are added in the same order as the tabs: main menu, skills, shop, settings,
            // bank, manual.
            menu.ListWindow.Add(BuildMainMenuWindow(root.transform));
            menu.ListWindow.Add(BuildSkills(root.transform));
            menu.ListWindow.Add(BuildShop(root.transform));
            menu.ListWindow.Add(BuildSettings(root.transform));
            menu.ListWindow.Add(BuildBank(root.transform));
            Manual manual = Window<Manual>("Manual", root.transform, WindowControll.TTypeWindow.Manual);
            manual.initContent = Pages("Manual", manual.transform, "Swap: hold to hook the ceiling", "Flappy: tap to jump", "Gravity: tap to flip gravity");
            menu.ListWindow.Add(manual);
        }

        static MainMenu BuildMainMenuWindow(Transform parent)
        {
            MainMenu window = Window<MainMenu>("MainMenu", parent, WindowControll.TTypeWindow.MainMenu);
            ButtonNode("StartButton", window.transform);
            // names and active are indexed by (int)type, which needs x2, Shield and Refresh to
            // have the values 0, 1 and 2.
            DataBooster.TType[] types = { DataBooster.TType.x2, DataBooster.TType.Shield, DataBooster.TType.Refresh };
            int[] active = { 4, 4, 3 };
            string[] names = { "BoosterX2", "BoosterShield", "BoosterRefresh" };
            foreach (DataBooster.TType type in types)
            {
                Button button = ButtonNode(names[(int)type], window.transform);
                BoosterUI booster = button.gameObject.AddComponent<BoosterUI>();
                booster.button = button;
                // The icon image is the one ButtonNode adds to every button.
                booster.imgIcon = button.GetComponent<Image>();
                booster.imgSupIcon = Node("Sup", button.transform).AddComponent<Image>();
                booster.imgSupRot = Node("Rot", button.transform).AddComponent<Image>();
                booster.imgLight = Node("Light", button.transform).AddComponent<Image>();
                booster.txtTime = Text("Time", button.transform, "");
                booster.sprtMovie = Blank("movie");
                booster.sprtTimer = Blank("timer");
                booster.colorEnable = Color.white;
                booster.colorDisalbe = Color.gray;
                // Refresh gets secondActive 3 and the others 4; every booster gets secondCouldown
                // 4.
                window.listBoosters.Add(new DataBooster { type = type, secondActive = active[(int)type], secondCouldown = 4, linkUI = booster });
            }
            return window;
        }

        static SkillsUI BuildSkills(Transform parent)
        {
            SkillsUI window = Window<SkillsUI>("Skills", parent, WindowControll.TTypeWindow.Skills);
            SkillsUI.DataSkill.SkillType[] types = { SkillsUI.DataSkill.SkillType.Running, SkillsUI.DataSkill.SkillType.ShieldCounter, SkillsUI.DataSkill.SkillType.MagnedTime, SkillsUI.DataSkill.SkillType.MagnedRadius };
            foreach (SkillsUI.DataSkill.SkillType type in types)
            {
                Button button = ButtonNode("Skill" + type, window.transform);
                DataSkillUI skillUI = button.gameObject.AddComponent<DataSkillUI>();
                skillUI.buttonUp = button;
                skillUI.skillManager = window;
                skillUI.txtPrice = Text("Price", button.transform, "");
                skillUI.imgFill = Node("Fill", button.transform).AddComponent<Image>();
                SkillsUI.DataSkill skill = new SkillsUI.DataSkill { type = type, targetUI = skillUI };
                // Only the shield counter gets a default value and factor of 1; the other skills
                // keep the DataSkill defaults.
                if (type == SkillsUI.DataSkill.SkillType.ShieldCounter)
                {
                    skill.defaultValue = 1;
                    skill.skillFactor = 1;
                }
                window.listSkills.Add(skill);
            }
            return window;
        }

        static ShopSkin BuildShop(Transform parent)
        {
            ShopSkin window = Window<ShopSkin>("ShopSkin", parent, WindowControll.TTypeWindow.ShopSkin);
            window.enableColor = Color.white;
            window.disableColor = Color.gray;
            window.buttonBuy = ButtonNode("BuyButton", window.transform);
            window.txtBuy = Text("BuyText", window.buttonBuy.transform, "Buy");
            window.txtPrice = Text("Price", window.transform, "");
            window.imgPrice = Node("PriceIcon", window.transform).AddComponent<Image>();

            // The skin button is built under the inactive prefab root and handed to each page's
            // SkinManager as exampleSkinUI.
            Button skinButton = ButtonNode("Skin", prefabs);
            DataSkinUI skinUI = skinButton.gameObject.AddComponent<DataSkinUI>();
            skinUI.button = skinButton;
            skinUI.iconArrow = Node("Arrow", skinButton.transform).AddComponent<Image>();
            skinUI.lockedObject = Node("Locked", skinButton.transform);
            skinUI.activeObject = Node("Chosen", skinButton.transform, typeof(Image));
            skinUI.txtNumber = Text("Number", skinButton.transform, "");
            skinUI.colorEnable = Color.white;
            skinUI.colorDisable = Color.gray;

            // Three pages, one per mode; each page gets its own SkinManager with the page itself
            // as content.
            window.initContent = Pages("Shop", window.transform, "Swap skins", "Flappy skins", "Gravity skins");
            foreach (GameObject page in window.initContent.listContents)
            {
                SkinManager skinManager = page.AddComponent<SkinManager>();
                skinManager.content = page.transform;
                skinManager.exampleSkinUI = skinButton.gameObject;
            }
            return window;
        }

        static Settings BuildSettings(Transform parent)
        {
            Settings window = Window<Settings>("Settings", parent, WindowControll.TTypeWindow.Settings);
            // One toggle per setting, each with an "Off" child showing "off" and sharing the
            // window as its settings.
            foreach (SettingToggleSingle.TType type in new[] { SettingToggleSingle.TType.Music, SettingToggleSingle.TType.Sound, SettingToggleSingle.TType.HD })
            {
                Button button = ButtonNode(type.ToString(), window.transform);
                SettingToggleSingle toggle = button.gameObject.AddComponent<SettingToggleSingle>();
                toggle.type = type;
                toggle.settings = window;
                toggle.imgIcon = button.GetComponent<Image>();
                toggle.imgIconState = Node("Off", button.transform);
                Text("State", toggle.imgIconState.transform, "off");
                toggle.colorEnable = Color.white;
                toggle.colorDisable = Color.gray;
            }
            ButtonNode("ExitButton", window.transform);
            return window;
        }

        static Bank BuildBank(Transform parent)
        {
            Bank window = Window<Bank>("Bank", parent, WindowControll.TTypeWindow.Bank);
            // Five pack buttons, as many as the DataBank entries made in BuildDataBase; only the
            // last, the premium one, gets fixed value text.
            for (int i = 0; i < 5; i++)
            {
                Button button = ButtonNode("Pack" + i, window.transform);
                DataBankUI pack = button.gameObject.AddComponent<DataBankUI>();
                pack.buttonBuy = button;
                pack.txtValue = Text("Value", button.transform, i == 4 ? "Premium" : "");
                pack.txtPrice = Text("Price", button.transform, "");
            }
            return window;
        }

        static CoreAppManagerUI BuildDialogs()
        {
            GameObject root = Node("DialogCanvas", null, typeof(Canvas));
            // The field is typed as CoreAppManagerUI but holds a LoadManagerUI.
            CoreAppManagerUI dialogs = root.AddComponent<LoadManagerUI>();
            dialogs.raycaster = root.AddComponent<GraphicRaycaster>();

            // Gameplay, splash, pre-end and end are built with Singleton priority; ads, skin
            // purchase and tutorial use Default.
            GamePlayeUI gameplay = Dialog<GamePlayeUI>("Gameplay", dialogs, WindowControll.TTypeWindow.Gameplay, true);
            gameplay.txtDistance = Text("Distance", gameplay.transform, "0");
            foreach (PlayerController.TSkill skill in new[] { PlayerController.TSkill.Running, PlayerController.TSkill.Magned, PlayerController.TSkill.Shield })
            {
                // One gauge each for Running, Magned and Shield, named skill + "Gauge", with a
                // value text and a fill image.
                GameSkillUI gauge = Node(skill + "Gauge", gameplay.transform).AddComponent<GameSkillUI>();
                gameplay.listSkills.Add(gauge);
                gauge.typeSkill = skill;
                gauge.txtValue = Text(skill + "Value", gauge.transform, "");
                gauge.fillAmount = Node("Fill", gauge.transform).AddComponent<Image>();
            }
            PromotionUI promotion = Node("Promotion", gameplay.transform).AddComponent<PromotionUI>();
            promotion.promotionWord = new List<string> { "Nice switch!", "Paradigm shift!", "Keep going!" };
            promotion.txtProm = Text("Text", promotion.transform, "");
            // The promotion starts inactive and is kept as an example.
            promotion.gameObject.SetActive(false);
            gameplay.examplePromotion = promotion.gameObject;

            SplashLoad splash = Dialog<SplashLoad>("SplashLoad", dialogs, WindowControll.TTypeWindow.SplashLoad, true);
            splash.imgProgress = Node("Progress", splash.transform).AddComponent<Image>();

            PreEndUI preEnd = Dialog<PreEndUI>("PreEnd", dialogs, WindowControll.TTypeWindow.PreEnd, true);
            Text("Title", preEnd.transform, "Continue?");
            ButtonNode("ContinueButton", preEnd.transform);
            ButtonNode("DeclineButton", preEnd.transform);

            EndUI end = Dialog<EndUI>("End", dialogs, WindowControll.TTypeWindow.End, true);
            end.txtDistance = Text("Distance", end.transform, "0");
            end.txtRecord = Text("Record", end.transform, "0");
            end.txtSouls = Text("Souls", end.transform, "0");
            end.imgNew = Node("New", end.transform).AddComponent<Image>();
            end.doubleBonus = ButtonNode("DoubleButton", end.transform).gameObject;
            end.doubleBonus.SetActive(false);
            ButtonNode("HomeButton", end.transform);
            ButtonNode("PlayButton", end.transform);

            AdsUI ads = Dialog<AdsUI>("Ads", dialogs, WindowControll.TTypeWindow.Ads, false);
            ads.imgBlock = Node("Block", ads.transform).AddComponent<Image>();
            ads.listGroup = new List<Animator> { Node("Loading", ads.transform).AddComponent<Animator>() };

            BuySkin buySkin = Dialog<BuySkin>("BuySkin", dialogs, WindowControll.TTypeWindow.BuySkin, false);
            buySkin.imgIcon = Node("Icon", buySkin.transform).AddComponent<Image>();
            Text("Title", buySkin.transform, "New skin!");
            ButtonNode("BuySkinClose", buySkin.transform);

            // The tutorial reuses the Manual window type.
            TutorialUI tutorial = Dialog<TutorialUI>("Tutorial", dialogs, WindowControll.TTypeWindow.Manual, false);
            tutorial.initContent = Pages("Tutorial", tutorial.transform, "Hold to hook the ceiling and swing", "Tap to jump", "Tap to flip gravity");
            ButtonNode("TutorialClose", tutorial.transform);
            return dialogs;
        }

        static T Window<T>(string name, Transform parent, WindowControll.TTypeWindow type) where T : WindowControll
        {
            GameObject node = Node(name, parent);
            T window = node.AddComponent<T>();
            // Every window gets its own Canvas, which is one of the canvases Host.OnScreen checks
            // when deciding visibility.
            window.TypeWindow = type;
            window.canvasWindow = node.AddComponent<Canvas>();
            return window;
        }

        /// <summary>
        /// A dialog original: kept inactive, the dialog manager opens copies of it.
        /// </summary>
        static T Dialog<T>(string name, CoreAppManagerUI dialogs, WindowControll.TTypeWindow type, bool singleton) where T : WindowControll
        {
            // Deactivated after its component is added, so the original is listed in ListWindow
            // but is not live.
            T window = Window<T>(name, dialogs.transform, type);
            window.TypePriority = singleton ? WindowControll.TTypePriority.Singleton : WindowControll.TTypePriority.Default;
            window.gameObject.SetActive(false);
            dialogs.ListWindow.Add(window);
            return window;
        }

        /// <summary>
        /// One page per game mode, each with a button named after the pages and its mode.
        /// </summary>
        static InitContent Pages(string name, Transform parent, params string[] texts)
        {
            InitContent content = Node(name + "Pages", parent).AddComponent<InitContent>();
            for (int i = 0; i < texts.Length; i++)
            {
                // Page and button names use the mode's enum name for index i, so the Shop buttons
                // are "Shop" followed by each mode's name.
                GameObject page = Node("Page" + (PlayerController.TGamePlay)i, content.transform);
                Text("Text", page.transform, texts[i]);
                content.listContents.Add(page);
                ButtonNode(name + (PlayerController.TGamePlay)i, content.transform);
            }
            return content;
        }

        static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject node = new GameObject(name, components);
            // SetParent with false keeps local values, so a new node sits at its parent's origin;
            // a null parent makes a root.
            node.transform.SetParent(parent, false);
            return node;
        }

        static GameObject Prefab(string name, params Type[] components)
        {
            return Node(name, prefabs, components);
        }

        static Button ButtonNode(string name, Transform parent)
        {
            // Every button gets an Image alongside it, which other builders read as its icon.
            return Node(name, parent, typeof(Image)).AddComponent<Button>();
        }

        static TextMeshProUGUI Text(string name, Transform parent, string text)
        {
            TextMeshProUGUI label = Node(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        static Sprite Blank(string name)
        {
            return new Sprite { name = name };
        }
    }
}
