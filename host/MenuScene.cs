/*
 * Builds the whole menu scene in code. Build creates the root managers first, then the stage with
 * its camera, the two player places, the bonus chest and the player monster. Next come the
 * managers that follow the player, and last a canvas holding every menu, each stored on the
 * MI_Menu component. The builders share state through two static fields. _inAppManager is set in
 * Managers and read by Store and OfferWall, and _playerCamera is set in MainMenu and reused by
 * GameModeMenu. Small helpers (Drum, Dialog, PrizeCard, Pulse) return parts that several menus
 * reuse, and Build calls FillArt after the tree is complete.
 */
using System.Collections.Generic;
using Game;
using IAP;
using Ranks;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Scene 0, "Menu": the persistent managers, the menu's stage with the player's monster, and the
    /// menus with their sub-menus and dialogs. Objects are created in script execution order.
    /// </summary>
    internal static class MenuScene
    {
        /// <summary>
        /// Set by Managers and copied into the in-app sub-menu by Store, which OfferWall then
        /// reads; a builder running before Managers would see the static default null.
        /// </summary>
        static InAppManager _inAppManager;
        /// <summary>
        /// The menu player camera made in MainMenu; GameModeMenu puts this same object in its own
        /// camera array, so MainMenu has to run first.
        /// </summary>
        static GameObject _playerCamera;

        public static void Build()
        {
            Managers();
            // MenuStage is a root object; the camera, both player places and the bonus chest hang
            // under it, and the player cameras made later are parented to a place's parent, which
            // is this stage.
            Transform stage = Obj("MenuStage").transform;
            Obj<Camera>("MainCamera", stage, "MainCamera");
            Transform menuPlace = Obj("MenuPlayerPlace", stage).transform;
            Transform storePlace = Obj("StorePlayerPlace", stage).transform;
            // The chest's closed and opened looks are its own children, assigned straight into its
            // two fields.
            var chest = Obj<BonusChestManager>("BonusChest", stage);
            chest.objClosedChest = Obj("ChestClosed", chest.transform);
            chest.objOpenedChest = Obj("ChestOpened", chest.transform);

            // The monster is created under the menu place and gets a Player component before
            // PlayerManagers is called, the order that method's summary asks for.
            GameObject player = Data.Monster("Player", "Player", menuPlace);
            player.AddComponent<Player>();

            PlayerManagers();

            // MI_Menu collects every menu built below; MenuInterface on the same object gets a
            // reference back to it, and MI_UIElements on that object is stored as its UI.
            var menu = Obj<MI_Menu>("MenuInterface");
            menu.gameObject.AddComponent<MenuInterface>().MI_Menu = menu;
            menu.UI = menu.gameObject.AddComponent<MI_UIElements>();
            Transform canvas = Ui<Canvas>("MenuCanvas", null).transform;
            // Camera.main looks up a camera tagged MainCamera, so the stage camera created near
            // the top of Build must already exist when this line runs.
            canvas.GetComponent<Canvas>().worldCamera = Camera.main;

            // The order of these calls matters: Store needs _inAppManager from Managers,
            // GameModeMenu needs the camera MainMenu stores, and OfferWall reads menu.Store, so
            // Store must be assigned before it.
            menu.Main = MainMenu(canvas, menuPlace);
            menu.Store = Store(canvas, storePlace, menu);
            menu.Achievements = Achievements(canvas);
            menu.GameMode = GameModeMenu(canvas);
            menu.OpenLootbox = OpenLootbox(canvas);
            menu.OpenChest = OpenChest(canvas);
            menu.Ranks = RanksMenu(canvas);
            // subInAppPurchases.IAPManager is the _inAppManager that Store copied in, so the offer
            // wall and the store's in-app sub-menu hold one manager.
            menu.OfferWall = OfferWall(canvas, menu.Store.subInAppPurchases.IAPManager);
            // Notification, GetLootbox and Mark are not stored on MI_Menu; they exist only as
            // children of the canvas.
            Notification(canvas);
            GetLootbox(canvas);
            Mark(canvas);
            // Both recommendation panels are created inactive and hold nothing but a text label.
            var facebook = Ui<MI_RecomendationFacebook>("RecomFacebook", canvas, false);
            Label("Text", facebook.transform, "Facebook");
            var recommendation = Ui<MI_RecomendationGameMenu>("RecomGame", canvas, false);
            Label("Text", recommendation.transform, "More games");

            // Called only once every object of the scene above has been created.
            FillArt();
        }

        /// <summary>Kept across scene loads; a second copy destroys itself in its Awake.</summary>
        static void Managers()
        {
            // Each of these managers is a root object whose data is assigned right after creation
            // from a Data helper.
            Obj<PrefabsManager>("PrefabsManager").StatusBar = Data.StatusBarPrefab();
            Obj<PrefabsAbilities>("PrefabsAbilities").PoolAbilitiesData = Data.Abilities();
            Obj<PrefabsMonsterSkin>("PrefabsMonsterSkin").Skin = Data.SkinCatalogue();
            var audio = Obj<AudioManager>("AudioManager");
            // Only the sizes of the clip arrays are set; a new array holds null entries until
            // clips are assigned.
            audio.MonsterAttack = new AudioClip[2];
            audio.RandomMonsterSounds = new AudioClip[2];
            var gameMode = Obj<GameMode>("GameMode");
            // RemoteSettingsMonster sits on the GameMode object rather than on a root of its own.
            gameMode.gameObject.AddComponent<RemoteSettingsMonster>();
            var ranks = Obj<RanksAndPerksManager>("RanksAndPerksManager");
            // Rank icons get MAX_COUNT_RANKS slots and perk icons MAX_COUNT_PERKS; the loop fills
            // slot i of both arrays, each perk holder with two-sprite arrays for its active,
            // available and inactive looks.
            ranks.sprRanksIcon = new RanksAndPerksManager.StatusSprites[RanksAndPerksManager.MAX_COUNT_RANKS];
            ranks.sprPerksIcon = new RanksAndPerksManager.SlotStatusSprites[RanksAndPerksManager.MAX_COUNT_PERKS];
            for (int i = 0; i < RanksAndPerksManager.MAX_COUNT_RANKS; i++)
            {
                ranks.sprRanksIcon[i] = new RanksAndPerksManager.StatusSprites();
                ranks.sprPerksIcon[i] = new RanksAndPerksManager.SlotStatusSprites { Active = new Sprite[2], Available = new Sprite[2], InActive = new Sprite[2] };
            }
            // The backgrounds and the delimiters are one holder each, not one per rank.
            ranks.sprRanksBack = new RanksAndPerksManager.StatusSprites();
            ranks.sprPerksBack = new RanksAndPerksManager.StatusSprites();
            ranks.sprPerksDelimiters = new RanksAndPerksManager.StatusSprites();
            ranks.StepsBetweenRanks = Data.StepsBetweenRanks();
            Obj<AdsManager>("AdsManager");
            Obj<DailyRewardController>("DailyRewardController");

            var lootbox = Obj<LootboxManager>("LootboxManager");
            // One null slot per lootbox type for sprites and meshes, and three each for prize
            // icons and prize backgrounds.
            lootbox.sprLootbox = new Sprite[LootboxData.CountLootboxTypes];
            lootbox.meshLootbox = new Mesh[LootboxData.CountLootboxTypes];
            lootbox.sprPrizeIcon = new Sprite[3];
            lootbox.sprPrizeBackground = new Sprite[3];
            Obj<EnemyForms>("EnemyForms");
            // Kept in the static field so the store and the offer wall built later can reach the
            // same manager.
            _inAppManager = Obj<InAppManager>("InAppManager");
        }

        /// <summary>Managers whose Start reads the player, so they come after it.</summary>
        static void PlayerManagers()
        {
            var achievements = Obj<AchievementsManager>("AchievementsManager");
            achievements.Achievements = Data.Achievements();
            achievements.gameObject.AddComponent<AchievementsDelivery>();
            Obj<RoundTasksManager>("RoundTasksManager").Tasks = Data.RoundTasks();
        }

        static MI_MenuMain MainMenu(Transform canvas, Transform place)
        {
            var main = Ui<MI_MenuMain>("MainMenu", canvas);
            main.parentForPlayer = place;
            // The camera is parented to place.parent, which for the menu place is MenuStage, not
            // the place itself.
            _playerCamera = Obj("MenuPlayerCamera", place.parent);
            main.PlayerMenuCamera = new[] { _playerCamera };
            // Both sound sprites are bare Sprite objects that carry only a name, SoundOn at index
            // 0 and SoundOff at index 1.
            main.sprSound = new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
            // Pulse returns the label it was given, so objTips is the label's own object with a
            // UIPulse named TipClick on it.
            main.objTips = Pulse(Label("Tips", main.transform, "?"), "TipClick").gameObject;
            // Invoking this button's onClick, as the tap command does for an active object named
            // PlayButton, calls ClickOnPlay.
            Pulse(Button("PlayButton", main.transform), "ButPlay").onClick.AddListener(main.ClickOnPlay);
            main.imgSoundSpr = Ui<Image>("SoundButton", main.transform);
            main.imgRanksMenu = Ui<Image>("RanksButton", main.transform);
            main.inptInputName = Ui<InputField>("InputName", main.transform);
            // The input field's graphic is an Image added to the field's own object.
            main.inptInputName.image = main.inptInputName.gameObject.AddComponent<Image>();
            // The typed string is dropped; ChangedNickName takes no argument. The text command
            // invokes onEndEdit after setting the field's text, and that call lands here.
            main.inptInputName.onEndEdit.AddListener(_ => main.ChangedNickName());
            // The daily reward panel starts inactive and also carries a DisableObject component.
            var reward = Ui<RewardUIController>("DailyRewardPanel", main.transform, false);
            reward.gameObject.AddComponent<DisableObject>();
            main.DailyRewardMenu = reward;

            // SafeArea and ButtonsPanel are made as a chain of children under the menu; the panels
            // below and the animator hang on ButtonsPanel.
            GameObject buttons = Path(main.transform, "SafeArea/ButtonsPanel");
            Path(buttons.transform, "SettingsPanel/NoAdsBut");
            Label("Label", Path(buttons.transform, "SettingsPanel").transform, "Settings");
            // Settings starts hidden; the Settings_Show state of the animator below shows it
            // again.
            Path(buttons.transform, "SettingsPanel").SetActive(false);
            Label("Label", Path(buttons.transform, "ContactsPanel").transform, "Contacts");
            // Contacts starts hidden in the same way and is shown by Contacts_Show.
            Path(buttons.transform, "ContactsPanel").SetActive(false);
            // A panel's hide comes before the other's show when both are asked in one frame.
            main.animatorButtonsPanel = buttons.Animate(Controller(
                    State("Idle", loop: true),
                    State("Settings_Show").Shows("SettingsPanel"),
                    State("Settings_Hide", next: "Idle").Shows("SettingsPanel", false),
                    State("Contacts_Show").Shows("ContactsPanel"),
                    State("Contacts_Hide", next: "Idle").Shows("ContactsPanel", false))
                .On("Settings_Hide", "Settings_Hide").On("Contacts_Hide", "Contacts_Hide")
                .On("Settings_Show", "Settings_Show").On("Contacts_Show", "Contacts_Show"));
            return main;
        }

        static MI_MenuStore Store(Transform canvas, Transform place, MI_Menu menu)
        {
            var store = Ui<MI_MenuStore>("StoreMenu", canvas);
            store.parentForPlayer = place;
            // As in MainMenu, the store's player camera is created under MenuStage, the place's
            // parent.
            store.PlayerStoreCamera = new[] { Obj("StorePlayerCamera", place.parent) };
            // The two plus objects are created only as part of the tree; no field keeps them.
            Path(store.transform, "SafeArea/TopPanel/LVLPoint/plus");
            Path(store.transform, "SafeArea/TopPanel/DNA/plus");
            // MI_StoreAds and MI_StoreRotatePlayer sit on the store object itself.
            store.StoreAds = store.gameObject.AddComponent<MI_StoreAds>();
            store.gameObject.AddComponent<MI_StoreRotatePlayer>();

            var ui = store.gameObject.AddComponent<MI_StoreUI>();
            store.UI = ui;
            // Three labels in the order damage, health, speed, and three more for their impacts in
            // the same order, all starting empty.
            ui.txtSkinParams = new[] { Label("Damage", store.transform, ""), Label("Health", store.transform, ""), Label("Speed", store.transform, "") };
            ui.txtSkinParamsImpact = new[] { Label("DamageImpact", store.transform, ""), Label("HealthImpact", store.transform, ""), Label("SpeedImpact", store.transform, "") };
            // Five tabs with one PanelDrums each. Tab i takes its name from i cast to
            // MI_MenuStore.eDrumTab, so the Abilities tab gives Tab_Abilities and
            // TabButton_Abilities. A number with no enum member would print as the number itself.
            ui.PanelDrums = new PanelDrums[5];
            for (int tab = 0; tab < ui.PanelDrums.Length; tab++)
            {
                string tabName = ((MI_MenuStore.eDrumTab)tab).ToString();
                GameObject panel = Ui("Tab_" + tabName, store.transform, false);
                // The Abilities tab has a single drum, Drum_Abilities_1; every other tab has
                // FORM_COUNT_TYPES_IN_CATEGORY drums, numbered from 1.
                int drums = tab == (int)MI_MenuStore.eDrumTab.Abilities ? 1 : GameConstants.FORM_COUNT_TYPES_IN_CATEGORY;
                ui.PanelDrums[tab] = new PanelDrums { DrumTabPanel = panel, DrumButton = Ui<Image>("TabButton_" + tabName, store.transform), Drum = new StoreDrum[drums] };
                for (int d = 0; d < drums; d++) ui.PanelDrums[tab].Drum[d] = Drum("Drum_" + tabName + "_" + (d + 1), panel.transform);
            }

            // The info dialog starts inactive, links back to the store and takes its container,
            // text, two images and OK and cancel buttons from Dialog.
            var dialog = Ui<MI_StoreInfoDialog>("StoreDialog", store.transform, false);
            dialog.StoreMenu = store;
            dialog.DialogMenu = Dialog(dialog.gameObject);
            store.Dialog = dialog;

            // Three slots with the no-money panel at 0. InAppPurchase and CurrencyExchange are
            // written below at their enum values, which must fall within these three slots or the
            // list indexer throws.
            store.SubMenu = new List<GameObject> { NoEnoughMoney(store.transform), null, null };
            var iap = Ui<MI_SubMenuInAppPurchase>("InAppPurchase", store.transform, false);
            iap.IAPManager = _inAppManager;
            // The IAP dialog is a child of the in-app sub-menu, not of the store.
            var iapDialog = Ui<MI_IAPDialog>("IAPDialog", iap.transform, false);
            iapDialog.DialogMenu = Dialog(iapDialog.gameObject);
            iap.Dialog = iapDialog;
            iap.objButtonNoAds = new[] { Ui("NoAdsButton", iap.transform) };
            iap.objTabs = new[] { Ui("TabLootboxes", iap.transform), Ui("TabMoney", iap.transform), Ui("TabSkinSets", iap.transform) };
            iap.IAPSetsSettings = new MI_SubMenuInAppPurchase.IAPSets[3];
            // Three sets of Mechanic skins, entry i using skin type (eSkinType)i, so entries 0, 1
            // and 2 take the enum's values 0, 1 and 2. Each gets an empty three-slot impact text
            // array.
            for (int i = 0; i < iap.IAPSetsSettings.Length; i++)
                iap.IAPSetsSettings[i] = new MI_SubMenuInAppPurchase.IAPSets
                {
                    Identifier = new ActiveMonsterSkinElement(MonsterSkin.eSkinCategory.Mechanic, (MonsterSkin.eSkinType)i, 2),
                    ImpactParams = new Text[3],
                };
            iap.IAPStarterPackSettings = new[]
            {
                new MI_SubMenuInAppPurchase.IAPStarterPack { Skin = new ActiveMonsterSkinElement(MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type2, 1), DNA = 5000, LVLPoints = 5, RareLootboxes = 3 },
            };
            // Both store fields point at the same sub-menu; OfferWall later reads its IAPManager
            // through subInAppPurchases.
            store.subPurchaseMenu = iap;
            store.subInAppPurchases = iap;
            store.SubMenu[(int)MI_MenuStore.eSubMenu.InAppPurchase] = iap.gameObject;

            var exchange = Ui<MI_StoreCurrencyExchange>("CurrencyExchange", store.transform, false);
            // The two Head texts exist only in the tree; the exchange keeps no field for them.
            Path(exchange.transform, "Back/DNAToLVL/Head").AddComponent<Text>();
            Path(exchange.transform, "Back/LVLToDNA/Head").AddComponent<Text>();
            exchange.txtCosts = Ui<TextMeshProUGUI>("Costs", exchange.transform);
            // ObjInActive and TxtCount pair up by index, LVLToDNA at 0 and DNAToLVL at 1; both
            // counts start at "0".
            exchange.ObjInActive = new[] { Ui("LVLToDNAActive", exchange.transform), Ui("DNAToLVLActive", exchange.transform) };
            exchange.TxtCount = new[] { Label("LVLToDNACount", exchange.transform, "0"), Label("DNAToLVLCount", exchange.transform, "0") };
            store.SubMenu[(int)MI_MenuStore.eSubMenu.CurrencyExchange] = exchange.gameObject;
            // MI_Menu keeps the exchange directly as well as through its slot in the store's
            // SubMenu list.
            menu.StoreExchangeCurrency = exchange;
            return store;
        }

        /// <summary>A drum of store items: seven cells, the middle one (2) selected, with its scroll animation.</summary>
        static StoreDrum Drum(string name, Transform parent)
        {
            GameObject go = Ui(name, parent);
            var drum = go.AddComponent<StoreDrum>();
            // Each cell is a UI child Cell0 to Cell6 with the same set of children; its background
            // Image sits on the cell object itself.
            drum.Cell = new DrumElement[7];
            for (int i = 0; i < drum.Cell.Length; i++)
            {
                GameObject cell = Ui("Cell" + i, go.transform);
                drum.Cell[i] = new DrumElement
                {
                    obj = cell, backimg = cell.AddComponent<Image>(), img = Ui<Image>("Icon", cell.transform),
                    objActived = Ui("Worn", cell.transform), objLocked = Ui("Locked", cell.transform), objCards = Ui("Cards", cell.transform),
                    txtCardsCount = Ui<Text>("CardsCount", cell.transform), txtDiscount = Ui<Text>("Discount", cell.transform),
                };
            }
            // Only the cell at StoreDrum.eDrumElement.Middle gets an Outline, and it starts
            // disabled.
            drum.Cell[(int)StoreDrum.eDrumElement.Middle].obj.AddComponent<Outline>().enabled = false;
            drum.txtCost = Label("Cost", go.transform, "");
            // One StoreDrumStateMachine instance is attached to all three states.
            var scroll = Behaviour<StoreDrumStateMachine>();
            // Both scroll states and Idle use the same behaviour; the EndAnimation and ReturnBack
            // triggers are both paired with Idle.
            go.Animate(Controller(
                    State("Idle", "Idle", loop: true).With(scroll),
                    State("ScrollTop").With(scroll),
                    State("ScrollDown").With(scroll))
                .On("EndAnimation", "Idle").On("ReturnBack", "Idle"));
            go.AddComponent<StoreDrumScrolling>();
            return drum;
        }

        static StructDialogMenu Dialog(GameObject menu)
        {
            // Everything but the menu object goes under a Container child; the two images start
            // inactive and the buttons are returned as plain objects.
            GameObject container = Ui("Container", menu.transform);
            return new StructDialogMenu
            {
                ObjectMenu = menu, ObjectContainer = container, Text = Ui<TextMeshProUGUI>("Text", container.transform),
                objImage = new List<GameObject> { Ui<Image>("Image0", container.transform, false).gameObject, Ui<Image>("Image1", container.transform, false).gameObject },
                OkButton = Button("OkButton", container.transform).gameObject, CancelButton = Button("CancelButton", container.transform).gameObject,
            };
        }

        static GameObject NoEnoughMoney(Transform store)
        {
            // Created inactive; Store places it in slot 0 of its SubMenu list.
            var sub = Ui<MI_StoreSub_NoEnoughMoney>("NoEnoughMoney", store, false);
            Label("Title", sub.transform, "Not enough");
            // This cost text has no field; it is marked only by the TextCost tag.
            Ui<TextMeshProUGUI>("Cost", sub.transform).gameObject.tag = "TextCost";
            GameObject buttons = Ui("Buttons", sub.transform);
            Ui("Info", buttons.transform);
            // Each button's text is made as a child of the button that Button returns.
            sub.txtButtonPurchase = Ui<TextMeshProUGUI>("Text", Button("PurchaseButton", buttons.transform).transform);
            sub.txtButtonWatchVideo = Ui<TextMeshProUGUI>("Text", Button("WatchVideoButton", buttons.transform).transform);
            return sub.gameObject;
        }

        static MI_MenuAchievements Achievements(Transform canvas)
        {
            var menu = Ui<MI_MenuAchievements>("AchievementsMenu", canvas);
            Path(menu.transform, "LootBoxes/BuyLootBoxes");
            menu.trsAchievementsListContent = Ui("List", menu.transform).transform;
            menu.txtLootboxCount = new[] { Label("Lootbox1", menu.transform, ""), Label("Lootbox2", menu.transform, ""), Label("Lootbox3", menu.transform, "") };
            // Only the sizes are set: two progress bar sprites and five icon backgrounds, all
            // null.
            menu.sprProgressBar = new Sprite[2];
            menu.sprIconBack = new Sprite[5];
            var dialog = Ui<MI_AchievementsInfoDialog>("AchievementsDialog", menu.transform, false);
            dialog.DialogMenu = Dialog(dialog.gameObject);
            menu.InfoDialog = dialog;

            // The row prefab holds five inactive images, Progress0 to Progress4, kept in
            // imgProgressItems in that order.
            GameObject item = Prefab("AchievementItem", true);
            var row = item.AddComponent<UIAchievementsItem>();
            row.imgProgressItems = new List<Image>();
            for (int i = 0; i < 5; i++) row.imgProgressItems.Add(Ui<Image>("Progress" + i, item.transform, false));
            menu.PrefabAchievementItem = item;
            return menu;
        }

        static MI_MenuGameMode GameModeMenu(Transform canvas)
        {
            var mode = Ui<MI_MenuGameMode>("GameModeMenu", canvas);
            // GameModeInterface is the menu's own object, not a child.
            mode.GameModeInterface = mode.gameObject;
            mode.ChangeGameModeInterface = Ui("ChangeGameMode", mode.transform);
            // Three children ModeSubstr1 to ModeSubstr3, each with name and description texts that
            // no field keeps.
            for (int i = 1; i <= 3; i++)
            {
                GameObject substr = Ui("ModeSubstr" + i, mode.ChangeGameModeInterface.transform);
                Ui<TextMeshProUGUI>("ModeName", substr.transform);
                Ui<TextMeshProUGUI>("ModeDesc", substr.transform);
            }
            mode.LoadingInterface = Label("Loading", mode.transform, "Loading...").gameObject;
            // Shares the main menu's player camera instead of making a second one.
            mode.PlayerCameraGameMode = new[] { _playerCamera };
            mode.RoundTasks = RoundTasks("RoundTasks", mode.transform);
            return mode;
        }

        /// <summary>The list of the round's tasks and the progress to the next rank (menu and game).</summary>
        public static GI_MenuRoundTasks RoundTasks(string name, Transform parent)
        {
            var tasks = Ui<GI_MenuRoundTasks>(name, parent);
            tasks.tasksContainer = Ui("Tasks", tasks.transform).transform;
            tasks.BottomVisualRankPanel = Ui("RankPanel", tasks.transform);
            tasks.BottomText = Label("BottomText", tasks.transform, "");
            tasks.imgPlayerRanks = new[] { Ui<Image>("Rank", tasks.BottomVisualRankPanel.transform), Ui<Image>("NextRank", tasks.BottomVisualRankPanel.transform) };
            tasks.txtRankSteps = Label("RankSteps", tasks.BottomVisualRankPanel.transform, "");
            tasks.Sprites = new GI_MenuRoundTasks.RoundTasksSprites();
            // The task prefab's three children are marked by the tags Task_Icon, Task_Back and
            // Task_Text rather than by fields.
            GameObject task = Prefab("Task", true);
            Ui<Image>("Icon", task.transform).gameObject.tag = "Task_Icon";
            Ui<Image>("Back", task.transform).gameObject.tag = "Task_Back";
            Ui<Text>("Text", task.transform).gameObject.tag = "Task_Text";
            tasks.prefabTask = task;
            return tasks;
        }

        /// <summary>The lootbox: it moves in, shows a card per prize, hides the card (paying it) and goes.</summary>
        static MI_MenuOpenLootbox OpenLootbox(Transform canvas)
        {
            var menu = Ui<MI_MenuOpenLootbox>("OpenLootboxMenu", canvas);
            menu.objActionObject = Obj("Lootbox", menu.transform);
            // The lootbox keeps its SkinnedMeshRenderer in meshActionObject and carries
            // AnimOpenLootbox beside its animator.
            menu.meshActionObject = menu.objActionObject.AddComponent<SkinnedMeshRenderer>();
            menu.objActionObject.AddComponent<AnimOpenLootbox>();
            // The three hide-card states share the HidePrizeCard clip and each returns to Opened.
            // They differ only in the event at 0.5 (UIPulseDNA, UIPulseLVLPoints or
            // UIPulseStoreButton), and each fires Event_PrizeCardHided at 1.
            menu.objActionObject.Animate(Controller(
                    State("Idle", "Idle", loop: true).Event(0f, "Event_StartMainIdleAnimation").With(Behaviour<StateMachineLootbox>()),
                    State("MoveLootbox", "MoveLootbox", 1f, "Opened").Event(1f, "Event_LootboxStopMoving"),
                    State("Opened", "Opened", loop: true),
                    State("ShowCard", "ShowCard").Event(1f, "Event_PrizeCardShowed"),
                    State("CardIdle", "CardIdle", loop: true),
                    State("HideCardDNA", "HidePrizeCard", 1f, "Opened").Event(0.5f, "UIPulseDNA").Event(1f, "Event_PrizeCardHided"),
                    State("HideCardLVL", "HidePrizeCard", 1f, "Opened").Event(0.5f, "UIPulseLVLPoints").Event(1f, "Event_PrizeCardHided"),
                    State("HideCardElement", "HidePrizeCard", 1f, "Opened").Event(0.5f, "UIPulseStoreButton").Event(1f, "Event_PrizeCardHided"),
                    State("HideLootbox", "HideLootbox", 1f, "Idle").Event(1f, "Event_OnLootboxHided"))
                .On("MoveLootbox", "MoveLootbox").On("ShowPrizeCard", "ShowCard").On("IdlePrizeCard", "CardIdle")
                .On("HidePrizeCardDNA", "HideCardDNA").On("HidePrizeCardLVL", "HideCardLVL").On("HidePrizeCardElement", "HideCardElement")
                .On("HideLootbox", "HideLootbox"));
            menu._PrizeCard = PrizeCard(menu.transform);
            // These labels pulse under the names DNA and LVLPoints, and the store button under
            // StoreButton.
            menu.txtDNAcount = Pulse(Label("txtDNAcount", menu.transform, ""), "DNA");
            menu.txtLVLPointscount = Pulse(Label("txtLVLPointscount", menu.transform, ""), "LVLPoints");
            // The store button closes this menu by calling ClickOnCloseMenu with 0.
            Pulse(Button("StoreButton", menu.transform), "StoreButton").onClick.AddListener(() => menu.ClickOnCloseMenu(0));
            var dialog = Ui<MI_LooboxInfoDialog>("LootboxDialog", menu.transform, false);
            dialog.DialogMenu = Dialog(dialog.gameObject);
            menu.InfoDialog = dialog;
            return menu;
        }

        static MI_MenuOpenLootbox.PrizeCard PrizeCard(Transform parent)
        {
            // The card is a plain object, not a UI element: its background SpriteRenderer is on
            // the card, and the icon and TextMeshPro text are children.
            GameObject card = Obj("PrizeCard", parent);
            return new MI_MenuOpenLootbox.PrizeCard
            {
                Background = card.AddComponent<SpriteRenderer>(), Icon = Obj<SpriteRenderer>("Icon", card.transform),
                Text = Obj<TextMeshPro>("PrizeText", card.transform),
            };
        }

        /// <summary>The daily chest: it moves, opens and shows the prize card.</summary>
        static MI_MenuOpenChest OpenChest(Transform canvas)
        {
            var menu = Ui<MI_MenuOpenChest>("OpenChestMenu", canvas);
            menu.objActionObject = Obj("Chest", menu.transform);
            // objChest and objActionObject refer to the same object.
            menu.objChest = menu.objActionObject;
            menu.objActionObject.AddComponent<AnimOpenChest>();
            // MoveChest leads into OpenChest and then Opened; Event_OnShowedPrizeCard fires at the
            // end of OpenChest, and ResetToDefault goes back to Idle.
            menu.objActionObject.Animate(Controller(
                    State("Idle", "Idle", loop: true),
                    State("MoveChest", "MoveChest", 1f, "OpenChest"),
                    State("OpenChest", "OpenChest", 1f, "Opened").Event(1f, "Event_OnShowedPrizeCard"),
                    State("Opened", "Opened", loop: true))
                .On("MoveChest", "MoveChest").On("OpenChest", "OpenChest").On("ResetToDefault", "Idle"));
            menu._PrizeCard = PrizeCard(menu.transform);
            menu.txtInformationText = Label("Information", menu.transform, "Tap the chest");
            // Label makes its text a child of the button, so transform.parent.gameObject is the
            // button object itself, stored as the menu's button.
            menu.objAdsButton = Label("Text", Button("MoreChestForVideo", menu.transform).transform, "Watch a video for one more chest").transform.parent.gameObject;
            menu.objAdditButton = Label("Text", Button("MoreChestByPerk", menu.transform).transform, "One more chest").transform.parent.gameObject;
            menu.objStoreButton = Label("Text", Button("BackToStore", menu.transform).transform, "Store").transform.parent.gameObject;
            return menu;
        }

        static MI_MenuRanks RanksMenu(Transform canvas)
        {
            var menu = Ui<MI_MenuRanks>("RanksMenu", canvas);
            var dialog = Ui<MI_PerksChooseDialog>("PerksDialog", menu.transform, false);
            dialog.DialogMenu = Dialog(dialog.gameObject);
            menu.DialogMenu = dialog;
            // One UIParents per rank, each built on a Rank child such as Rank0.
            menu.Elements = new RanksAndPerksManager.UIParents[RanksAndPerksManager.MAX_COUNT_RANKS];
            for (int i = 0; i < menu.Elements.Length; i++)
            {
                GameObject rank = Ui("Rank" + i, menu.transform);
                // Builds a background, an icon and a label named after the object plus Text. For
                // the slot Rank0_Perk1 the label is Rank0_Perk1Text.
                RanksAndPerksManager.UIParents.UIElement Element(GameObject at) => new RanksAndPerksManager.UIParents.UIElement
                {
                    Background = Ui<Image>("Background", at.transform), Icon = Ui<Image>("Icon", at.transform), Text = Label(at.name + "Text", at.transform, ""),
                };
                // Two perk slots per rank, Button objects named like Rank0_Perk0 and Rank0_Perk1,
                // each with a CanvasGroup.
                var perks = new RanksAndPerksManager.UIParents.UIElement[2];
                for (int j = 0; j < perks.Length; j++)
                {
                    GameObject slot = Button("Rank" + i + "_Perk" + j, rank.transform).gameObject;
                    slot.AddComponent<CanvasGroup>();
                    perks[j] = Element(slot);
                }
                // The rank's own element sits on Rank0_Steps for rank 0, so its label is
                // Rank0_StepsText; the three delimiter images sit on the rank object.
                menu.Elements[i] = new RanksAndPerksManager.UIParents
                {
                    Rank = Element(Ui("Rank" + i + "_Steps", rank.transform)), Perks = perks,
                    Delimiter = new RanksAndPerksManager.UIParents.UIDelimiter
                    {
                        Center = Ui<Image>("DelimiterCenter", rank.transform), Left = Ui<Image>("DelimiterLeft", rank.transform), Right = Ui<Image>("DelimiterRight", rank.transform),
                    },
                };
            }
            return menu;
        }

        static MI_MenuOfferWall OfferWall(Transform canvas, InAppManager iap)
        {
            var wall = Ui<MI_MenuOfferWall>("OfferWall", canvas);
            wall.IAPManager = iap;
            // Inside MenuScene the name OfferWall resolves to the method of that name, so global::
            // is needed to reach the OfferWall type.
            wall.PrizeForAds = new[]
            {
                new global::OfferWall.PrizeForAds { Type = global::OfferWall.PrizeForAds.PrizeType.DNA, Count = 300 },
                new global::OfferWall.PrizeForAds { Type = global::OfferWall.PrizeForAds.PrizeType.LVLPoint, Count = 1 },
                new global::OfferWall.PrizeForAds { Type = global::OfferWall.PrizeForAds.PrizeType.Lootbox2, Count = 1 },
            };
            // Each IAP prize names its product by an InAppManager identifier constant.
            wall.PrizeIAP = new[]
            {
                new global::OfferWall.PrizeIAP { Identifier = InAppManager.pMoney5000, Type = global::OfferWall.PrizeIAP.PrizeType.DNA, Count = 5000 },
                new global::OfferWall.PrizeIAP { Identifier = InAppManager.pRareLootbox5, Type = global::OfferWall.PrizeIAP.PrizeType.Lootboxes, Count = 5 },
            };
            // An empty array, not null: the wall has no sub-menus.
            wall.SubMenu = new global::OfferWall.SubMenu[0];
            Label("Title", wall.transform, "Offers");
            return wall;
        }

        /// <summary>A UI element that pulses when the game asks for that name.</summary>
        static T Pulse<T>(T element, string name) where T : Component
        {
            var pulse = element.gameObject.AddComponent<GameRecommendation.UIPulse>();
            pulse.Name = name;
            // The curve starts at 1, peaks at 1.2 at time 0.5 and returns to 1 at time 1.
            pulse.CurvePulse = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.2f), new Keyframe(1f, 1f));
            return element;
        }

        /// <summary>The pop-up of achievements, completed tasks and new ranks (menu and game).</summary>
        public static void Notification(Transform canvas)
        {
            var note = Ui<UINotification>("Notification", canvas);
            // The panel starts inactive; only the states below show or hide it.
            GameObject panel = Ui("Panel", note.transform, false);
            note.backIcon = Ui<Image>("BackIcon", panel.transform);
            note.Icon = Ui<Image>("Icon", panel.transform);
            note.OkIcon = Ui<Image>("OkIcon", panel.transform);
            note.Name = Label("Name", panel.transform, "");
            note.Description = Label("Description", panel.transform, "");
            // Show keeps the panel shown until Hide, which hides it, fires ShowNextAchievInQuaue
            // at 0.5 and then returns to Hidden.
            note.gameObject.Animate(Controller(
                    State("Hidden", loop: true),
                    State("Show", loop: true).Shows("Panel"),
                    State("Hide", null, 0.5f, "Hidden").Shows("Panel", false).Event(0.5f, "ShowNextAchievInQuaue"))
                .On("Show", "Show").On("Hide", "Hide"));
        }

        /// <summary>The "you got a lootbox" reveal: the 3D box and the panel that pulses the lootbox icon.</summary>
        static void GetLootbox(Transform canvas)
        {
            var reveal = Ui<UILootboxAnimation>("GetLootbox", canvas);
            Label("Text", Ui("Panel", reveal.transform, false).transform, "你获得了一个战利品箱");
            // Shown fires UIPulseLootbox at 1; each of the three pulse states has its own trigger,
            // PulseLootbox1 to PulseLootbox3.
            reveal.animInterface = reveal.gameObject.Animate(Controller(
                    State("Hidden", loop: true),
                    State("Shown", null, 1f).Shows("Panel").Event(1f, "UIPulseLootbox"),
                    State("Pulse1", loop: true), State("Pulse2", loop: true), State("Pulse3", loop: true),
                    State("Hide", null, 0.5f, "Hidden").Shows("Panel", false))
                .On("ShowGetLootbox", "Shown").On("HideGetLootbox", "Hide")
                .On("PulseLootbox1", "Pulse1").On("PulseLootbox2", "Pulse2").On("PulseLootbox3", "Pulse3"));
            // The 3D box is a separate child with its own animator; its three HideType triggers
            // all lead to the same Hidden state.
            GameObject box = Obj("Lootbox3D", reveal.transform, null, false);
            reveal.meshrenderer3DLootbox = box.AddComponent<SkinnedMeshRenderer>();
            reveal.animVisual3DLootbox = box.Animate(Controller(
                    State("Hidden", loop: true), State("Shown", loop: true))
                .On("Show", "Shown").On("HideType1", "Hidden").On("HideType2", "Hidden").On("HideType3", "Hidden"));
        }

        static void Mark(Transform canvas)
        {
            var mark = Ui<MarkController>("MarkController", canvas);
            mark.subMenuMark = Ui("MarkMenu", mark.transform);
            // Give and CallBack are text labels under MarkMenu; their objects serve as the two
            // sub-menus.
            mark.subMenuGive = Label("Give", mark.subMenuMark.transform, "Rate us").gameObject;
            mark.subMenuCallBack = Label("CallBack", mark.subMenuMark.transform, "Tell us what to improve").gameObject;
            mark.objStar = new Image[5];
            // Star0 to Star4 in order; sprStar holds StarEmpty at 0 and StarFull at 1.
            for (int i = 0; i < mark.objStar.Length; i++) mark.objStar[i] = Ui<Image>("Star" + i, mark.subMenuMark.transform);
            mark.sprStar = new[] { new Sprite { name = "StarEmpty" }, new Sprite { name = "StarFull" } };
            mark.objButOk = Button("OkButton", mark.subMenuMark.transform);
        }
    }
}
