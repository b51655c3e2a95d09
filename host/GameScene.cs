/*
 * Builds the Game scene in one pass: camera, field borders and containers, the player, fifteen
 * bots, then traps, food, walking food, decorations, quest platforms and death zones, then the HUD
 * and menus, and the last managers. Pooled or waiting objects such as bots and traps start parked
 * at negative x, in rows ten units apart. Several steps share names or objects. The container
 * names made in Field are the ones the WalkingFoodManager entries refer to, and the player object
 * made here is handed to BitesManager. FillArt runs last, so every script created before it gets
 * blanks for its null art fields.
 */
using System.Collections.Generic;
using CnControls;
using Game;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Scene 1, "Game": the field with its borders, the player, the pooled bots, food, traps, walking
    /// food, decorations, the quest and the death zones; then the HUD and menus, and last the game's
    /// managers. Objects are created in script execution order.
    /// </summary>
    internal static class GameScene
    {
        const int Bots = 15;

        public static void Build()
        {
            var camera = Obj<CameraController>("MainCamera", null, "MainCamera");
            camera.gameObject.AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 20f, -10f);
            Field();
            // Player is added after Data.Monster has built the body, colliders and Animator, so
            // those already exist when the script is attached.
            GameObject player = Data.Monster("Player", "Player");
            player.AddComponent<Player>();
            Obj<EnemyForms>("EnemyForms");
            Transform bots = Obj("Bots").transform;
            for (int i = 0; i < Bots; i++)
            {
                // Bots park far off at x -300 in a row along z, ten units apart: bot 0 at z 0 and
                // bot 14 at z 140. This keeps them clear of the trap row at x -200.
                GameObject bot = Data.Monster("Bot" + i, "Enemy", bots);
                bot.transform.position = new Vector3(-300f, 0f, 10f * i);
                bot.AddComponent<NavMeshAgent>();
                bot.AddComponent<Enemy>();
            }
            var popup = Obj<PopupVisualCurrency>("VisualCurrency", null, "VisualCurrency");
            Obj<SpriteRenderer>("Sprite", popup.transform, "VisualCurrencySprite");
            // The two slots start null. FillArt fills null slots of public art fields with blanks
            // named after the field and index, such as CurrencySprite0.
            popup.CurrencySprite = new Sprite[2];
            var effects = Obj<EffectsManager>("EffectsManager");
            effects.EatFood = new List<ParticleSystem> { Obj<ParticleSystem>("EatEffect0", effects.transform), Obj<ParticleSystem>("EatEffect1", effects.transform) };
            // Two pooled eat effects and two death effects. The death effects start inactive.
            effects.Death = new List<GameObject> { Obj("DeathEffect0", effects.transform, null, false), Obj("DeathEffect1", effects.transform, null, false) };

            Traps();
            FoodManager();
            Obj<TrapsManager>("TrapsManager");
            Obj<DeathBallManager>("DeathBallManager");
            Obj<EnemyManager>("EnemyManager");
            WalkingFood();
            Decorations();
            Quest();
            var zones = Obj<SpawnerDeadZone>("DeadZones");
            zones.DeadZonePrefab = DeadZonePrefab();
            var bites = Obj<BitesManager>("BitesManager");
            bites.player = player.GetComponent<Player>();
            // Both game-mode arrays are empty but not null, so FillArt finds no slots in them and
            // leaves them alone.
            bites.simpleGameMode = new GameObject[0];
            bites.biteGameMode = new GameObject[0];
            Obj<RoundTasksDelivery>("RoundTasksDelivery");

            Interface();
            Obj<GameModeManager>("GameModeManager");
            Obj<GameManager>("GameManager");

            // Must stay the last step. A script added after this call would keep its null art
            // fields.
            FillArt();
        }

        /// <summary>The borders around the field and the containers the managers fill.</summary>
        static void Field()
        {
            // half is one unit past the field's half width. That is the centre of a wall two units
            // thick, whose inner face lies on the field edge. With a fieldWidth of 100, half is
            // 51, and the north wall sits at z 51 with a length of 104, overlapping both side
            // walls at the corners.
            float half = GameConstants.fieldWidth / 2f + 1f;
            foreach ((string name, Vector3 at, Vector3 size) in new[]
            {
                ("BorderNorth", new Vector3(0, 0, half), new Vector3(half * 2 + 2, 2, 2)), ("BorderSouth", new Vector3(0, 0, -half), new Vector3(half * 2 + 2, 2, 2)),
                ("BorderEast", new Vector3(half, 0, 0), new Vector3(2, 2, half * 2 + 2)), ("BorderWest", new Vector3(-half, 0, 0), new Vector3(2, 2, half * 2 + 2)),
            })
            {
                var border = Obj<BoxCollider>(name, null, "LevelBorder");
                border.transform.position = at;
                border.size = size;
            }
            // Each container is named and tagged with the same string. Three of these names are
            // reused as Container entries in WalkingFood.
            foreach (string container in new[] { "FoodContainer", "CemeteryFoodContainer", "SlidersContainer", "RunnersContainer", "BeetlesContainer" })
                Obj(container, null, container);
        }

        /// <summary>Every trap tagged for TrapsManager; the death balls wait for their time.</summary>
        static void Traps()
        {
            Transform traps = Obj("Traps").transform;
            // placed is shared by every call to Trap, so all traps line up in one row at x -200,
            // ten units apart in creation order. Worms sit at z 0 to 30, crabs at 40 and 50, buff
            // rocks at 60 to 90, death balls at 100 to 130, slow zones at 140 and 150, cemeteries
            // at 160 and 170, and heal stones at 180 and 190.
            int placed = 0;
            // Traps wait off the field until they are spawned; those a mode does not use stay there.
            T Trap<T>(string name, string tag) where T : Component
            {
                var trap = Obj<T>(name, traps, tag);
                trap.transform.position = new Vector3(-200f, 0f, 10f * placed++);
                return trap;
            }
            // The eat state ends in EatEnd, whose AnimatorWorm lets the worm go back to waiting.
            AnimatorController worm = Controller(
                    State("Idle", "Idle", loop: true),
                    State("Eat", "Eat", 1.5f, "EatEnd"),
                    State("EatEnd", "Eat", 0.1f, "Idle").With(Behaviour<AnimatorWorm>()))
                .On("Eat", "Eat");
            for (int i = 0; i < 4; i++)
            {
                var trap = Trap<TrapWorm>("Worm" + i, "Trap_Worm");
                trap.Id = i;
                trap.gameObject.AddComponent<CapsuleCollider>().radius = 1.5f;
                // All four worms get the same controller object. Id is the loop index, 0 to 3.
                trap.gameObject.Animate(worm);
            }
            for (int i = 0; i < 2; i++)
                Trap<TrapGigantCrab>("Crab" + i, "Trap_GigantCrab").gameObject.AddComponent<CapsuleCollider>().radius = 3f;
            for (int i = 0; i < 4; i++)
            {
                var rock = Trap<TrapBuffRock>("BuffRock" + i, "Trap_BuffRock");
                rock.gameObject.AddComponent<CapsuleCollider>().radius = 1f;
                Obj<ParticleSystem>("Particle", rock.transform, "Trap_BuffRockParticle");
            }
            for (int i = 0; i < 4; i++)
            {
                // The balls roll from the field's corners once they come.
                var ball = Trap<TrapDeathBall>("DeathBall" + i, "Trap_DeathBall");
                // The row position is overwritten here, though placed still advances. Even i gives
                // x -40 and odd i gives x 40; i below 2 gives z -40. So ball 0 starts at (-40, 0,
                // -40), ball 1 at (40, 0, -40) and ball 3 at (40, 0, 40).
                ball.transform.position = new Vector3(i % 2 == 0 ? -40f : 40f, 0f, i < 2 ? -40f : 40f);
                ball.gameObject.AddComponent<SphereCollider>().radius = 1.5f;
                // The Rigidbody is kinematic, so neither gravity nor contacts move the ball.
                ball.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            }
            for (int i = 0; i < 2; i++)
            {
                var slow = Trap<TrapDeceleration>("SlowZone" + i, "Trap_Deceleration").gameObject.AddComponent<CapsuleCollider>();
                slow.radius = 4f;
                // Slow zones are triggers with radius 4, so monsters pass through them instead of
                // being blocked.
                slow.isTrigger = true;
            }
            for (int i = 0; i < 2; i++)
            {
                var cemetery = Trap<TrapDebuffDamage>("Cemetery" + i, "Trap_DebuffDamage").gameObject.AddComponent<CapsuleCollider>();
                cemetery.radius = 6f;
                // Cemeteries are larger triggers with radius 6; crabs, rocks, worms and heal
                // stones keep solid colliders.
                cemetery.isTrigger = true;
            }
            for (int i = 0; i < 2; i++)
                Trap<TrapMonsterHeal>("HealStone" + i, "Trap_MonsterHeal").gameObject.AddComponent<CapsuleCollider>().radius = 2f;
        }

        /// <summary>The food prefab, its meshes and the pooled remains of killed bots.</summary>
        static void FoodManager()
        {
            var manager = Obj<FoodManager>("FoodManager");
            GameObject food = Prefab("Food");
            food.tag = "Food";
            Food template = food.AddComponent<Food>();
            // The prefab sets what each piece grants, 5 DNA and 2 HP. Its sphere is a trigger, so
            // monsters overlap the food instead of bumping into it.
            template.AddsDNA = 5;
            template.AddsHP = 2;
            food.AddComponent<MeshFilter>();
            var trigger = food.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            manager.FoodPrefab = food;
            manager.poolMeshStandartFood = new MeshFilter[3];
            // Three mesh prefabs, each with its own mesh, named Food0 to Food2.
            for (int i = 0; i < manager.poolMeshStandartFood.Length; i++)
            {
                manager.poolMeshStandartFood[i] = Prefab("FoodMesh" + i).AddComponent<MeshFilter>();
                manager.poolMeshStandartFood[i].sharedMesh = new Mesh { name = "Food" + i };
            }
            Transform remains = Obj("MonsterRemains").transform;
            manager.poolFood = new List<Food>();
            // The ten remains are scene objects rather than prefabs. They sit under
            // MonsterRemains, are tagged Food, are typed MonsterRemains, and are listed in
            // poolFood from the start.
            for (int i = 0; i < 10; i++)
            {
                var piece = Obj<Food>("Remains" + i, remains, "Food");
                piece.FoodType = global::FoodManager.fType.MonsterRemains;
                piece.gameObject.AddComponent<MeshFilter>();
                piece.gameObject.AddComponent<SphereCollider>().isTrigger = true;
                manager.poolFood.Add(piece);
            }
        }

        /// <summary>Sliders, runners and beetles: food that walks, from the prefabs WalkingFoodManager copies.</summary>
        static void WalkingFood()
        {
            var manager = Obj<WalkingFoodManager>("WalkingFoodManager");
            // One controller is shared by every walking-food prefab. Only the isMoved bool
            // switches between its two untagged states.
            AnimatorController walk = Controller(State("Idle", loop: true), State("Move", loop: true))
                .When("isMoved", true, "Move", "Idle").When("isMoved", false, "Idle", "Move");
            GameObject Walker<T>(string tag) where T : Component
            {
                // Each prefab is named and tagged with the same string. The Rigidbody, 0.5-radius
                // capsule and animator are identical for every kind; only the script T differs.
                GameObject prefab = Prefab(tag);
                prefab.tag = tag;
                prefab.AddComponent<T>();
                prefab.AddComponent<SporeAI.Handler>();
                prefab.AddComponent<Rigidbody>();
                prefab.AddComponent<CapsuleCollider>().radius = 0.5f;
                prefab.Animate(walk);
                return prefab;
            }
            // The Container names match the containers created in Field. The counts are 6 sliders,
            // 6 runners and 12 beetles.
            manager.FoodType = new List<WalkingFoodManager.cFoodType>
            {
                new WalkingFoodManager.cFoodType { Container = "SlidersContainer", Object = Walker<global::WalkingFood.Slider>("Slider"), Count = 6 },
                new WalkingFoodManager.cFoodType { Container = "RunnersContainer", Object = Walker<global::WalkingFood.Runner>("Runner"), Count = 6 },
                new WalkingFoodManager.cFoodType { Container = "BeetlesContainer", Object = Walker<global::WalkingFood.Beetle>("Beetle"), Count = 12 },
            };
        }

        static void Decorations()
        {
            // Grass has a mesh but no collider. The stone has a box collider but no Rigidbody, so
            // it only blocks. The barrel has a Rigidbody, so physics can push it. Only the stone
            // and the barrel are tagged Decoration.
            var decorations = Obj<Decorations>("Decorations");
            GameObject grass = Prefab("Grass");
            grass.AddComponent<MeshFilter>();
            GameObject stone = Prefab("Stone");
            stone.tag = "Decoration";
            stone.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            GameObject barrel = Prefab("Barrel");
            barrel.tag = "Decoration";
            barrel.AddComponent<SphereCollider>().radius = 0.7f;
            barrel.AddComponent<Rigidbody>();
            decorations.MeshNoCollision = new[] { grass };
            decorations.MeshObstacle = new[] { stone };
            decorations.MeshPhysics = new[] { barrel };
        }

        /// <summary>Three first platforms, four more in a row, and the arrow that points to the next.</summary>
        static void Quest()
        {
            var quest = Obj<PlayerQuest>("PlayerQuest");
            // The arrow and every platform start inactive.
            quest.PlayerArrow = Obj("PlayerArrow", null, null, false);
            GameObject Platform(string name)
            {
                // Each platform is a child of PlayerQuest, tagged QuestPlatform, with a trigger
                // sphere of radius 1.5.
                var platform = Obj<QuestPlatform>(name, quest.transform, "QuestPlatform", false);
                var trigger = platform.gameObject.AddComponent<SphereCollider>();
                trigger.radius = 1.5f;
                trigger.isTrigger = true;
                return platform.gameObject;
            }
            // First-platform names count from 0, while quest-platform names count from 1.
            quest.PoolFirstPlatforms = new[] { Platform("FirstPlatform0"), Platform("FirstPlatform1"), Platform("FirstPlatform2") };
            quest.PoolQuestPlatforms = new[] { Platform("QuestPlatform1"), Platform("QuestPlatform2"), Platform("QuestPlatform3"), Platform("QuestPlatform4") };
        }

        /// <summary>A zone that warns for 5 s, kills for 10 s, then goes.</summary>
        static GameObject DeadZonePrefab()
        {
            GameObject zone = Prefab("DeadZone");
            var controller = zone.AddComponent<DeadZoneController>();
            controller.timeWarningZone = 5f;
            controller.timeDeathZone = 10f;
            zone.AddComponent<SpriteRenderer>();
            // The Animator gets no controller here.
            zone.AddComponent<Animator>();
            var trigger = zone.AddComponent<SphereCollider>();
            trigger.radius = 5f;
            trigger.isTrigger = true;
            return zone;
        }

        /// <summary>The HUD with joystick, timer, DNA counter, buffs and ability button; the end, revival and tasks menus; the notification.</summary>
        static void Interface()
        {
            // The canvas is a root object, and every HUD and menu part hangs under it.
            Transform canvas = Ui<Canvas>("GameCanvas", null).transform;
            var gameInterface = Ui<GameInterface>("GameInterface", canvas);
            // The same GI_UIElements instance is stored on GameInterface and later passed to the
            // menu as menu.UI.
            var ui = gameInterface.gameObject.AddComponent<GI_UIElements>();
            gameInterface.GI_UIElements = ui;
            ui.Joystick = Ui<SimpleJoystick>("Joystick", canvas);
            ui.Timer = new UIGameModeTimer { panel = Ui("Timer", canvas) };
            // The timer text is a child of the timer panel, so it can only be made once the panel
            // exists.
            ui.Timer.text = Label("TimerText", ui.Timer.panel.transform, "");
            ui.DNACount = Label("DNACount", canvas, "");
            ui.AbilityButton = new UIAbilityButton { FrontImage = Ui<Image>("AbilityFront", canvas), BackImage = Ui<Image>("AbilityBack", canvas) };
            // Four null ability sprite slots. As with the currency sprites, FillArt fills null
            // slots when the field is public.
            ui.sprAbilitySprites = new Sprite[4];
            var buffs = Ui<UIBuffs>("Buffs", canvas);
            buffs.BuffPanel = (RectTransform)buffs.transform;
            // There is one buff element per Buffs.BuffsTypes value, indexed by that value, named
            // and labelled with the enum name. ElementFill[i] belongs to Element[i].
            buffs.Element = new GameObject[Helper.EnumUtil.GetCountEnumElements<Buffs.BuffsTypes>()];
            buffs.ElementFill = new Image[buffs.Element.Length];
            for (int i = 0; i < buffs.Element.Length; i++)
            {
                buffs.Element[i] = Label("Buff_" + (Buffs.BuffsTypes)i, buffs.transform, ((Buffs.BuffsTypes)i).ToString()).gameObject;
                buffs.ElementFill[i] = buffs.Element[i].AddComponent<Image>();
            }
            ui.UIBuffs = buffs;

            var menu = Ui<GI_Menu>("GI_Menu", canvas);
            gameInterface.GI_Menu = menu;
            menu.UI = ui;
            menu.RoundTasks = MenuScene.RoundTasks("RoundTasksProgressMenu", canvas);
            // Path reuses the Back and BackToGame children if they already exist under the
            // round-tasks menu, creates any that are missing, and the label goes on BackToGame.
            Label("Text", Path(menu.RoundTasks.transform, "Back/BackToGame").transform, "Back to the game");

            var end = Ui<GI_MenuEndGame>("EndGame", canvas);
            // Creates MainPanel, puts a Title label inside it, then climbs back to the panel
            // through the label's parent.
            end.mainPanel = Label("Title", Ui("MainPanel", end.transform).transform, "Round over").transform.parent.gameObject;
            // The recover panel starts inactive, and so does every offer button.
            end.recoverPanel = Ui("RecoverPanel", end.transform, false);
            end.AdsButtons = new AdsButton[3];
            // Offer order matters: indices 0, 1 and 2 are read back below as the recover,
            // double-DNA and save-DNA buttons.
            string[] offers = { "Recover", "DoubleDNA", "SaveDNA" };
            for (int i = 0; i < offers.Length; i++)
            {
                Button button = Button(offers[i] + "Button", end.recoverPanel.transform, false);
                // Each button gets a label named after its offer plus "Time", for example
                // RecoverTime.
                end.AdsButtons[i] = new AdsButton { button = button.gameObject, text = Label(offers[i] + "Time", button.transform, "") };
            }
            end.RoundTasks = MenuScene.RoundTasks("EndRoundTasks", end.mainPanel.transform);
            ui.EndGamePanel = new UIEndGamePanel
            {
                objGotDNACount = Ui("GotDNA", end.mainPanel.transform), txtDeathText = Label("DeathText", end.mainPanel.transform, ""),
                objRecoverButton = end.AdsButtons[0].button, objDoubleDNAButton = end.AdsButtons[1].button, objSaveDNAButton = end.AdsButtons[2].button,
            };
            // Created after the panel's initializer, because the count label is a child of the
            // GotDNA object.
            ui.EndGamePanel.txtGotDNACount = Label("GotDNACount", ui.EndGamePanel.objGotDNACount.transform, "");
            menu.EndGame = end;

            var recover = Ui<GI_MenuRecoverScavenger>("ScavengerRecover", canvas);
            recover.txtBodyText = Label("RecoverText", recover.transform, "");
            menu.ScavengerRecoverMenu = recover;
            MenuScene.Notification(canvas);
        }
    }
}
