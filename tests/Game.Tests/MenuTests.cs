/*
 * Drives the menu scene end to end through typed host commands. Each test builds a Play, which
 * starts a session on its own temporary data folder with the game's static fields reset. The test
 * then feeds it commands such as tap, wait, text, pointer, set, add and show, and checks three
 * things: the text those commands printed, the player's components reached through Me, and values
 * saved in PlayerPrefs. Restart saves PlayerPrefs and starts over on the same folder, so a test
 * can check that a value survives a new start. Disposing the Play at the end of each test resets
 * the engine and deletes the folder.
 */
using System.Linq;
using Game;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Jobs 1 to 21 and the makers' tools (36): the "Menu" scene, driven through the host's commands.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Opens the store from the main menu: hide the main menu, show the store, then select skin
        /// tab 0; the store tests pass this array straight to Do's params.
        /// </summary>
        static readonly string[] OpenStore = { "tap MI_MenuMain.Hide", "tap MI_MenuStore.Show", "tap MI_MenuStore.ShowSkinPanelTab 0" };

        [Fact]
        public void Start_shows_the_main_menu_with_the_monster_and_starts_the_ad_bridge()
        {
            using var play = new Play();
            string shown = play.Do("show");
            Assert.Contains("menu: MI_MenuMain", shown);
            Assert.Contains("Tips: ?", shown);
            // Checks the full Log rather than Do's output, because the banner call is printed
            // during the Play constructor, before any command runs.
            Assert.Contains("showBannerAD(TOP)", play.Log);
            Assert.Equal("MenuPlayerPlace", Me.transform.parent.name);
            Assert.Equal("Organic_Type1_Body_0", Me.Skin.Body.sharedMesh.name);
            play.Do("wait 0.1");
            // After 0.1 seconds the play button's scale must no longer be exactly one, so
            // something has changed it since the start.
            Assert.NotEqual(Vector3.one, GameObject.Find("PlayButton").transform.localScale);
        }

        [Fact]
        public void Sound_switch_flips_and_is_kept_after_a_restart()
        {
            using var play = new Play();
            play.Do("tap MI_MenuMain.ClickOnChangeSoundSettings");
            // One tap must leave the sound source unmuted; the restart below then has to keep that
            // state from saved data.
            Assert.False(AudioManager.Link.sourceSound.mute);
            play.Restart();
            Assert.Equal("SoundOn", Get<MI_MenuMain>().imgSoundSpr.sprite.name);
            play.Do("tap MI_MenuMain.ClickOnChangeSoundSettings");
            // A second tap after the restart turns the switch the other way, so the background
            // source must now be muted.
            Assert.True(AudioManager.Link.sourceBackground.mute);
        }

        [Fact]
        public void Nickname_loses_its_cyrillic_letters_and_is_kept()
        {
            using var play = new Play();
            // Typing "Иван Ivan" and stripping the Cyrillic letters leaves " Ivan", which is why
            // the expected line below has two spaces after the colon.
            play.Do("text MI_MenuMain.inptInputName Иван Ivan");
            play.Restart();
            Assert.Contains("InputName:  Ivan", play.Do("show"));
        }

        [Fact]
        public void Links_print_their_address_and_count_for_socializer_and_critic()
        {
            using var play = new Play();
            string log = play.Do("tap MI_MenuMain.ClickOnFacebookbutton", "tap MI_MenuMain.ClickOnRateGame", "tap MI_MenuMain.ClickOnMoreGames");
            // Splits the printed text into lines and needs exactly three lines that start with
            // "OpenURL: http", one for each of the three taps.
            Assert.Equal(3, log.Split('\n').Count(l => l.StartsWith("OpenURL: http")));
            // The Facebook tap alone must count once toward Socializer, and the rate tap once
            // toward Critic.
            Assert.Equal(1, Me.AchievementData.GetProgress(Achievement.eType.Socializer));
            Assert.Equal(1, Me.AchievementData.GetProgress(Achievement.eType.Critic));
        }

        [Fact]
        public void Settings_and_contacts_buttons_open_and_close_their_panels_one_at_a_time()
        {
            using var play = new Play();
            Assert.Contains("Label: Settings", play.Do("tap MI_MenuMain.ClickOnSettingsButton", "wait 0.1", "show"));
            // A second tap on the same button closes the panel it opened.
            Assert.DoesNotContain("Label: Settings", play.Do("tap MI_MenuMain.ClickOnSettingsButton", "wait 0.1", "show"));
            Assert.Contains("Label: Contacts", play.Do("tap MI_MenuMain.ClickOnContactsButton", "wait 0.1", "show"));
            // Waits 1.1 seconds, not 0.1, before this show, so the contacts panel has longer to
            // close.
            Assert.DoesNotContain("Label: Contacts", play.Do("tap MI_MenuMain.ClickOnContactsButton", "wait 1.1", "show"));
            // Opening contacts while settings is open must leave only contacts on screen.
            string shown = play.Do("tap MI_MenuMain.ClickOnSettingsButton", "wait 0.1", "tap MI_MenuMain.ClickOnContactsButton", "wait 0.1", "show");
            Assert.Contains("Label: Contacts", shown);
            Assert.DoesNotContain("Label: Settings", shown);
        }

        [Fact]
        public void Tips_indicator_hides_once_the_three_scene_objects_were_clicked()
        {
            using var play = new Play();
            // Show is tapped again after the clicks so the indicator is evaluated anew; with
            // object 1 still unclicked it must stay.
            play.Do("tap MI_MenuMain.ClickOnSceneObject 0", "tap MI_MenuMain.ClickOnSceneObject 2", "tap MI_MenuMain.Show");
            Assert.Contains("Tips: ?", play.Do("show"));
            play.Do("tap MI_MenuMain.ClickOnSceneObject 1", "tap MI_MenuMain.Show");
            Assert.DoesNotContain("Tips: ?", play.Do("show"));
        }

        [Fact]
        public void Daily_chest_pays_once_a_day_and_a_video_gives_one_more()
        {
            using var play = new Play();
            play.Do("tap MI_MenuMain.ClickOnDailyReward", "tap MI_MenuOpenChest.TapToChest", "wait 2.5");
            int paid = Me.PlayerData.GetPlayerDNA() + Me.PlayerData.GetPlayerLVLPoints();
            // Passes if either currency was paid, or if the saved prize value is -1, which covers
            // a chest roll that paid neither currency.
            Assert.True(paid > 0 || PlayerPrefs.GetInt("LootboxPrize_Value") == -1);
            Assert.Contains("Text: Watch a video for one more chest", play.Do("show"));

            play.Do("tap MI_MenuOpenChest.ClickOnButtonRewardMoreChest", "tap MI_MenuOpenChest.TapToChest", "wait 2.5");
            // Two chests opened, the daily one and the one bought with the video, give a
            // Treasure_hunter progress of 2.
            Assert.Equal(2, Me.AchievementData.GetProgress(Achievement.eType.Treasure_hunter));
            Assert.Contains("Text: Store", play.Do("show"));
            string store = play.Do("tap MI_MenuOpenChest.ClickOnButtonBackToStore", "show");
            Assert.Contains("menu: MI_MenuStore", store);
            Assert.Contains("Cost: ", store);
            // Trying on a drum element in a store reached from the chest screen must print no
            // exception.
            Assert.DoesNotContain("Exception", play.Do("tap Drum_ForeLimbs_1.TryOnElement"));

            play.Do("tap MI_MenuStore.BackToMenu", "tap MI_MenuMain.ClickOnDailyReward");
            // The same day, the daily button must not open the chest menu again.
            Assert.DoesNotContain("menu: MI_MenuOpenChest", play.Do("show"));
            // Sets the next reward time to one second in the past, so the chest opens again
            // without waiting a day.
            PlayerPrefs.SetInt("DailyReward_NextTime", TimeManager.GetUnixTime() - 1);
            Assert.Contains("menu: MI_MenuOpenChest", play.Do("tap MI_MenuMain.ClickOnDailyReward", "show"));
        }

        [Fact]
        public void Chosen_mode_loads_the_game_scene()
        {
            using var play = new Play();
            play.Do("tap MI_MenuGameMode.Show", "tap MI_MenuGameMode.ChooseGameMode Survive", "tap MI_MenuGameMode.LoadNewGameLevel");
            // Both the active scene and the mode stored in GameMode.Link are checked after
            // loading.
            Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(GameMode.eGameMode.Survive, GameMode.Link.GetGameMode());
        }

        [Fact]
        public void Store_drum_scrolls_and_tries_a_part_on()
        {
            using var play = new Play();
            play.Do(OpenStore);
            // Scrolls forward and back with a wait after each step, so the element being tried on
            // is the one the drum settles on after both moves.
            string shown = play.Do("tap MI_MenuStore.ShowSkinPanelTab 1", "tap Drum_Body_1.ScrollOnOneStep true", "wait 0.5",
                "tap Drum_Body_1.ScrollOnOneStep false", "wait 0.5", "tap Drum_Body_1.TryOnElement", "show");
            Assert.Equal("Organic_Type1_Body_1", Me.Skin.Body.sharedMesh.name);
            Assert.Contains("txtBuyButton: BUY", shown);
            Assert.Contains("HealthImpact: +5", shown);
            // The body mesh has changed, but the saved skin index is still 0: the part was tried
            // on, not bought.
            Assert.Equal(0, Me.Skin.GetBodyIndex().SkinIndex);

            // Works out the expected yaw for a 200-pixel drag (pointer at 400, then 600) at 300
            // degrees per screen width, taken off the starting yaw. On an 800-pixel-wide screen
            // that is 75 degrees.
            float turned = Me.bodyTransform.eulerAngles.y - 200f / Screen.width * 300f;
            play.Do("pointer 400 300", "tap MI_StoreRotatePlayer.OnClickDownToPanel", "pointer 600 300", "wait 0.1", "tap MI_StoreRotatePlayer.OnClickUpToPanel");
            // Adds 360 and takes the remainder so the expected value lands in the 0 to 360 range
            // that eulerAngles reports; the comparison is to two decimal places.
            Assert.Equal((turned + 360f) % 360f, Me.bodyTransform.eulerAngles.y, 2);
        }

        [Fact]
        public void Buying_a_part_spends_dna_and_wears_it_for_good()
        {
            using var play = new Play();
            Me.PlayerData.AddPlayerDNA(800);
            play.Do(OpenStore);
            play.Do("tap MI_MenuStore.ShowSkinPanelTab 1", "tap Drum_Body_1.ScrollOnOneStep false", "wait 0.5", "tap Drum_Body_1.TryOnElement",
                "tap MI_MenuStore.ClickOnBuyOrPlayButton", "tap MI_StoreInfoDialog.OnClickAcceptOffer");
            // 800 DNA less 500 left means this body part cost 300.
            Assert.Equal(500, Me.PlayerData.GetPlayerDNA());
            // After the restart, the saved data must still show index 1 worn and marked as bought.
            play.Restart();
            Assert.Equal(1, Me.Skin.GetBodyIndex().SkinIndex);
            Assert.True(Me.Skin.IsElementBought(MonsterSkin.eSkinElement.Body, MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type1, 1));

            play.Do(OpenStore);
            // Repeating the same steps after the restart must end in the not-enough dialog, and
            // the 500 DNA must be untouched.
            play.Do("tap MI_MenuStore.ShowSkinPanelTab 1", "tap Drum_Body_1.ScrollOnOneStep false", "wait 0.5", "tap Drum_Body_1.TryOnElement", "tap MI_MenuStore.ClickOnBuyOrPlayButton");
            Assert.Contains("Title: Not enough", play.Do("show"));
            Assert.Equal(500, Me.PlayerData.GetPlayerDNA());
        }

        [Fact]
        public void Buying_an_ability_spends_dna_and_selects_it()
        {
            using var play = new Play();
            Me.PlayerData.AddPlayerDNA(600);
            play.Do(OpenStore);
            play.Do("tap MI_MenuStore.ShowSkinPanelTab 4", "tap Drum_Abilities_1.TryOnElement", "tap MI_MenuStore.ClickOnBuyOrPlayButton", "tap MI_StoreInfoDialog.OnClickAcceptOffer");
            // 600 given less 100 left means the ability cost 500. Buying it sets its status to 1
            // and also makes it the selected ability.
            Assert.Equal(100, Me.PlayerData.GetPlayerDNA());
            Assert.Equal(1, Me.Abilities.AbilityStatus[(int)Abilities.eType.Strengthening]);
            Assert.Equal(Abilities.eType.Strengthening, Me.Abilities.GetSelectedAbility());
        }

        [Fact]
        public void Upgrade_spends_a_level_point_and_raises_the_stat()
        {
            using var play = new Play();
            Me.PlayerData.AddLVLPoints(1);
            play.Do(OpenStore);
            // Upgrade 0 is the Damage stat; accepting spends the single level point and raises the
            // damage level to 1.
            string shown = play.Do("tap MI_MenuStore.ClickOnBuyImproveParams 0", "tap MI_StoreInfoDialog.OnClickAcceptOffer", "show");
            Assert.Equal(0, Me.PlayerData.GetPlayerLVLPoints());
            Assert.Equal(1, Me.ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage));
            Assert.Contains("Damage: 21", shown);
            // With no level points left, the same upgrade shows the not-enough dialog instead.
            Assert.Contains("Title: Not enough", play.Do("tap MI_MenuStore.ClickOnBuyImproveParams 0", "show"));
        }

        [Fact]
        public void Rewarded_video_pays_dna_less_within_the_hour_and_one_level_point_an_hour()
        {
            using var play = new Play();
            play.Do(OpenStore);
            play.Do("tap MI_StoreAds.ClickOnWatchVideo");
            // The first video pays 1000 DNA.
            Assert.Equal(1000, Me.PlayerData.GetPlayerDNA());
            play.Do("tap MI_StoreAds.ClickOnWatchVideo");
            // A second video within the hour pays only 500 more, for a total of 1500.
            Assert.Equal(1500, Me.PlayerData.GetPlayerDNA());
            // Two more videos, each watched after tapping the upgrade button, yield one level
            // point in all, not one each.
            play.Do("tap MI_MenuStore.ClickOnBuyImproveParams 0", "tap MI_StoreAds.ClickOnWatchVideo", "tap MI_MenuStore.ClickOnBuyImproveParams 0", "tap MI_StoreAds.ClickOnWatchVideo");
            Assert.Equal(1, Me.PlayerData.GetPlayerLVLPoints());
        }

        [Fact]
        public void Currency_exchange_moves_both_balances_at_the_rates()
        {
            using var play = new Play();
            Me.PlayerData.AddLVLPoints(1);
            play.Do(OpenStore);
            play.Do("tap MI_StoreCurrencyExchange.openExchangeMenu", "tap MI_StoreCurrencyExchange.exchangeLVLToDNA 1", "tap MI_StoreCurrencyExchange.exchangeMenuAccept");
            // Exchanges 1 level point for 1000 DNA.
            Assert.Equal((0, 1000), (Me.PlayerData.GetPlayerLVLPoints(), Me.PlayerData.GetPlayerDNA()));
            // Raises the balance to 1500, which the reverse exchange below fully spends for one
            // level point.
            Me.PlayerData.AddPlayerDNA(500);
            play.Do("tap MI_StoreCurrencyExchange.openExchangeMenu", "tap MI_StoreCurrencyExchange.exchangeDNAToLVL 1", "tap MI_StoreCurrencyExchange.exchangeMenuAccept");
            Assert.Equal((1, 0), (Me.PlayerData.GetPlayerLVLPoints(), Me.PlayerData.GetPlayerDNA()));
        }

        [Fact]
        public void In_app_purchase_grants_nothing_unpaid_and_the_set_when_paid()
        {
            using var play = new Play();
            play.Do("tap MI_MenuMain.Hide", "tap MI_MenuStore.Show");
            string log = play.Do("tap MI_MenuStore.ShowSubMenu 1", "tap MI_SubMenuInAppPurchase.BuySkinSet 0");
            Assert.Contains("Billing: pur_skinset1 unpaid", log);
            Assert.False(Me.Skin.IsElementBought(MonsterSkin.eSkinElement.Body, MonsterSkin.eSkinCategory.Mechanic, MonsterSkin.eSkinType.Type1, 2));
            Billing.AnswerPaid = true;
            // Waits 2.1 seconds before retrying the purchase; after that, the set's Mechanic body
            // part 2 must be owned.
            play.Do("wait 2.1", "tap MI_MenuStore.ShowSubMenu 1", "tap MI_SubMenuInAppPurchase.BuySkinSet 0");
            Assert.True(Me.Skin.IsElementBought(MonsterSkin.eSkinElement.Body, MonsterSkin.eSkinCategory.Mechanic, MonsterSkin.eSkinType.Type1, 2));
        }

        [Fact]
        public void Grabbing_an_achievement_bonus_gives_its_lootbox_once()
        {
            using var play = new Play();
            // Progress 10 on Exterminator is enough here to make its bonus grabbable.
            Me.AchievementData.SetProgress(Achievement.eType.Exterminator, 10);
            // The bonus is grabbed twice, but only one Type1 lootbox may result, and the saved
            // status becomes "2".
            play.Do("tap MI_MenuMain.Hide", "tap MI_MenuAchievements.Show", "tap UIAchievementsItem.GrabBonus", "tap UIAchievementsItem.GrabBonus");
            Assert.Equal(1, Me.LootboxData.GetCountLootBox(LootboxManager.eType.Type1));
            Assert.Equal("2", PlayerPrefs.GetString("Achiev_Status_Exterminator"));
            // With the grabbed box counted, the lootbox button for index 1 must show the expected
            // message text.
            Assert.Contains("您不再拥有", play.Do("tap MI_MenuAchievements.ClickOnLootboxButton 1", "show"));
        }

        [Fact]
        public void Lootboxes_open_card_by_card_and_all_at_once_paying_each_card()
        {
            using var play = new Play();
            Me.LootboxData.Give(LootboxManager.eType.Type2, 3);
            play.Do("tap MI_MenuMain.Hide", "tap MI_MenuAchievements.Show", "tap MI_MenuAchievements.ClickOnLootboxButton 1", "tap MI_MenuOpenLootbox.ClickOnOpenLootbox", "wait 2.5");
            // After the first open and 2.5 seconds, no currency has been paid yet: the cards pay
            // out one by one.
            Assert.Equal(0, Me.PlayerData.GetPlayerDNA() + Me.PlayerData.GetPlayerLVLPoints());
            play.Do("tap MI_MenuOpenLootbox.ClickOnOpenLootbox", "wait 1");
            // The second open, after one second, leaves the saved prize value at -1.
            Assert.Equal(-1, PlayerPrefs.GetInt("LootboxPrize_Value"));
            // Closing the menu shows that two Type2 boxes remain out of the three given.
            Assert.Contains("Lootbox2: 2", play.Do("tap MI_MenuOpenLootbox.ClickOnCloseMenu 1", "wait 0.1", "show"));
            // Opening all the boxes needs a confirmation dialog, and the 20-second wait gives
            // every card time to pay out.
            play.Do("tap MI_MenuAchievements.ClickOnLootboxButton 1", "tap MI_MenuOpenLootbox.ClickOnOpenAllLootboxes", "tap MI_LooboxInfoDialog.OnClickAcceptOffer", "wait 20");
            Assert.Equal(0, Me.LootboxData.GetCountLootBox(LootboxManager.eType.Type2));
            Assert.Contains("All your loot boxes are empty", play.Do("show"));
            int dna = Me.PlayerData.GetPlayerDNA(), points = Me.PlayerData.GetPlayerLVLPoints();
            Assert.True(dna > 0);
            // Opening with no boxes left must change neither balance.
            play.Do("tap MI_MenuOpenLootbox.ClickOnOpenLootbox", "wait 2.5");
            Assert.Equal((dna, points), (Me.PlayerData.GetPlayerDNA(), Me.PlayerData.GetPlayerLVLPoints()));
        }

        [Fact]
        public void Choosing_a_perk_grants_its_award_and_is_final()
        {
            using var play = new Play();
            play.Do("tap MI_MenuMain.Hide", "tap MI_MenuRanks.Show", "tap Rank0_Perk0", "tap MI_PerksChooseDialog.OnClickAcceptOffer");
            // Perk 0 of rank 0 pays 1000 DNA and 1 level point, plus one Type3 lootbox.
            Assert.Equal((1000, 1), (Me.PlayerData.GetPlayerDNA(), Me.PlayerData.GetPlayerLVLPoints()));
            Assert.Equal(1, Me.LootboxData.GetCountLootBox(LootboxManager.eType.Type3));
            // Saves the perk's state as 2 under the key for rank 0, perk 0.
            Assert.Equal(2, PlayerPrefs.GetInt("Perks_0_0"));
            play.Do("tap Rank0_Perk1");
            // Once a perk is chosen, tapping another perk of the same rank must not bring up the
            // choice dialog.
            Assert.DoesNotContain("你真的想选择", play.Do("show"));
        }

        [Fact]
        public void Offer_wall_comes_every_fifth_menu_visit_and_pays_its_video_prize()
        {
            using var play = new Play();
            // Three more main-menu visits after the start bring up the offer wall.
            Assert.Contains("menu: MI_MenuOfferWall", play.Do("tap MI_MenuMain.Show", "tap MI_MenuMain.Show", "tap MI_MenuMain.Show", "show"));
            play.Do("tap MI_MenuOfferWall.OnClickGetPrize 0");
            // Prize 0 is a video prize worth 300 DNA.
            Assert.Equal(300, Me.PlayerData.GetPlayerDNA());
            Assert.Contains("unpaid", play.Do("tap MI_MenuOfferWall.Show", "tap MI_MenuOfferWall.OnClickBuyPrize pur_money_5000"));
            Assert.Equal(300, Me.PlayerData.GetPlayerDNA());
        }

        [Fact]
        public void Rating_popup_sends_high_marks_to_the_store_and_recommendation_shows_on_the_fifth_call()
        {
            using var play = new Play();
            // A high mark (star index 4) opens the Google Play store page.
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", play.Do("tap MarkController.showMarkMenu", "tap MarkController.clickOnStar 4", "tap MarkController.clickOnButMark"));
            // After a high mark, the saved show count is 999.
            Assert.Equal(999, PlayerPrefs.GetInt("Data_RateShowCount"));
            // A low mark (star index 1) instead shows the feedback text.
            Assert.Contains("CallBack: Tell us what to improve", play.Do("tap MarkController.showMarkMenu", "tap MarkController.clickOnStar 1", "tap MarkController.clickOnButMark", "show"));
            // The first four recommendation calls show nothing; only the fifth call shows the More
            // games text.
            for (int i = 0; i < 4; i++) play.Do("tap MI_RecomendationGameMenu.ShowRecommendedMenu");
            Assert.DoesNotContain("Text: More games", play.Do("show"));
            Assert.Contains("Text: More games", play.Do("tap MI_RecomendationGameMenu.ShowRecommendedMenu", "show"));
        }

        [Fact]
        public void Notifications_show_achievements_ranks_and_new_lootboxes()
        {
            using var play = new Play();
            Assert.Contains("Name: 交流", play.Do("tap MI_MenuMain.ClickOnFacebookbutton", "wait 0.1", "show"));
            // Four seconds later the achievement notification is gone.
            Assert.DoesNotContain("Name: 交流", play.Do("wait 4", "show"));
            Me.Ranks.AddStep(1);
            // Adding a rank step brings up its notification.
            Assert.Contains("Name: 祝贺", play.Do("wait 0.1", "show"));
            Me.LootboxData.Give(LootboxManager.eType.Type1);
            // Giving a lootbox brings up the new-lootbox text.
            Assert.Contains("Text: 你获得了一个战利品箱", play.Do("wait 0.1", "show"));
        }

        [Fact]
        public void Makers_achievement_tool_placed_and_set_by_hand_gives_the_levels_reached()
        {
            using var play = new Play();
            // Setting the unknown field Nope and the non-numeric Progress "x" each print one error
            // line.
            string log = play.Do("add AchievTest", "set AchievTest.AchievType Devourer", "set AchievTest.Progress 500",
                "set AchievTest.Nope 1", "set AchievTest.Progress x", "tap AchievTest.GiveAchiev");
            // The failed sets leave Progress at 500, the value set before them.
            Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("error: ")));
            Assert.Equal(500, Me.AchievementData.GetProgress(Achievement.eType.Devourer));
            // Progress 500 on Devourer gives the saved status "1,1" for the levels it reaches.
            Assert.Equal("1,1", PlayerPrefs.GetString("Achiev_Status_Devourer"));
            Assert.Contains("Name: 吞食者", play.Do("wait 0.1", "show"));
        }
    }
}
