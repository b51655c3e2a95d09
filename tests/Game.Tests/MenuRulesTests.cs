/*
 * Checks menu-side rules through the player's data objects (Me) and the lootbox, store and perk
 * managers, with a few store and chest steps driven by Play's tap and wait commands. Each test
 * opens a fresh Play session. Restart is used where a rule concerns saved data, so anything set
 * before it must survive the reload.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The rules the menu's jobs rest on: saved progress, prices, lootbox prizes, perks.</summary>
    public class MenuRulesTests
    {
        [Fact]
        public void First_start_wipes_stale_data_and_gives_the_start_kit_worn_and_owned()
        {
            using var play = new Play();
            // Clears all saved data, then saves 500 DNA without the FirstStart mark. After Restart
            // the DNA is 0 and FirstStart is 1, so a first start wipes what was there and records
            // itself.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("Data_DNA", 500);
            play.Restart();
            Assert.Equal(0, Me.PlayerData.GetPlayerDNA());
            Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));
            // Every skin part of the Organic Type1 index 0 set is both owned and worn.
            foreach (MonsterSkin.eSkinElement part in System.Enum.GetValues(typeof(MonsterSkin.eSkinElement)))
            {
                Assert.True(Me.Skin.IsElementBought(part, MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type1, 0));
                Assert.True(Me.Skin.IsElementWear(part, MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type1, 0));
            }
        }

        [Fact]
        public void Restart_restores_parts_upgrades_abilities_rank_and_the_chosen_perk()
        {
            using var play = new Play();
            // Each kind of progress is changed before Restart: a Type2 hind limb is given, the
            // speed upgrade is set to 2, the Double_DNA ability is given, two rank steps are added
            // and perk 1 of rank 1 is chosen. Each is read back afterwards.
            MonsterSkinElement part = PrefabsMonsterSkin.Link.GetElement(MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type2, MonsterSkin.eSkinElement.HindLimbs, 1);
            Me.Skin.GiveSkinElement(part);
            Me.ImproveParam.AddImproveParam(ImproveParams.ImproveParamTypes.Speed, 2);
            Me.Abilities.GiveAbility(Abilities.eType.Double_DNA);
            Me.Ranks.AddStep(1);
            Me.Ranks.AddStep(1);
            Me.Perks.SelectPerk(1, 1);
            play.Restart();
            Assert.True(Me.Skin.IsElementWear(MonsterSkin.eSkinElement.HindLimbs, MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type2, 1));
            Assert.Equal(MonsterSkinElement.eElementStatus.Bought, part.Status);
            Assert.Equal(2, Me.ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed));
            Assert.Equal(Abilities.eType.Double_DNA, Me.Abilities.GetSelectedAbility());
            Assert.Equal(StoreDrum.eElementStatus.Bought, PrefabsAbilities.Link.PoolAbilitiesData[(int)Abilities.eType.Double_DNA].Status);
            Assert.Equal((1, 1), (Me.Ranks.GetRank(), Me.Ranks.GetStep()));
            Assert.Equal(new[] { 1, 2 }, new[] { Me.Perks.SelectedPerks[1, 0], Me.Perks.SelectedPerks[1, 1] });
        }

        [Fact]
        public void Experience_raises_the_level_at_each_threshold()
        {
            using var play = new Play();
            Assert.Equal(1, Me.GetPlayerLevel());
            // AddPlayerExp returns false while the total is still short of GetNeedExpForLevel(1).
            // It returns true for the point that completes it, and the level becomes 2.
            Assert.False(Me.PlayerData.AddPlayerExp(Me.GetNeedExpForLevel(1) - 1));
            Assert.True(Me.PlayerData.AddPlayerExp(1));
            Assert.Equal(2, Me.GetPlayerLevel());
        }

        [Fact]
        public void Discount_cards_lower_the_price_the_dialog_shows_and_the_purchase_takes()
        {
            using var play = new Play();
            Me.PlayerData.AddPlayerDNA(300);
            // Three cards on Body Organic Type1 index 1 show as -30% and a price of 210. Buying
            // then leaves 90 of 300, so each card takes 10% and the base price here is 300.
            Me.LootboxData.AddSkinElementDiscount(MonsterSkin.eSkinElement.Body, new ActiveMonsterSkinElement(MonsterSkin.eSkinCategory.Organic, MonsterSkin.eSkinType.Type1, 1), 3);
            // Opens the store's skin tab, scrolls the body drum one step, waits for the scroll,
            // tries the part on, presses buy, then reads the dialog.
            string shown = play.Do("tap MI_MenuMain.Hide", "tap MI_MenuStore.Show", "tap MI_MenuStore.ShowSkinPanelTab 1", "tap Drum_Body_1.ScrollOnOneStep false", "wait 0.5",
                "tap Drum_Body_1.TryOnElement", "tap MI_MenuStore.ClickOnBuyOrPlayButton", "show");
            Assert.Contains("Discount: -30%", shown);
            Assert.Contains(">210</color>", shown);
            play.Do("tap MI_StoreInfoDialog.OnClickAcceptOffer");
            Assert.Equal(90, Me.PlayerData.GetPlayerDNA());
        }

        [Fact]
        public void Discounts_stop_at_ten_cards_and_upgrades_cost_one_more_point_every_five_levels()
        {
            using var play = new Play();
            var element = new ActiveMonsterSkinElement(MonsterSkin.eSkinCategory.Mechanic, MonsterSkin.eSkinType.Type3, 2);
            Me.LootboxData.AddSkinElementDiscount(MonsterSkin.eSkinElement.Body, element, 8);
            Me.LootboxData.AddSkinElementDiscount(MonsterSkin.eSkinElement.Body, element, 8);
            Assert.Equal(1f, Me.LootboxData.GetSkinElementDiscountMul(MonsterSkin.eSkinElement.Body, element));
            // Upgrade cost by level is 1 at levels 0 and 4, 2 at 5 and 3 at 10: one more point
            // every five levels.
            Assert.Equal(new[] { 1, 1, 2, 3 }, new[] { Me.ImproveParam.GetImproveParamCost(0), Me.ImproveParam.GetImproveParamCost(4), Me.ImproveParam.GetImproveParamCost(5), Me.ImproveParam.GetImproveParamCost(10) });
        }

        [Fact]
        public void Lootbox_grades_give_their_card_counts_and_prizes()
        {
            using var play = new Play();
            // 60 rounds give the random ranges a chance to show. Type1 opens 1 or 2 cards, never
            // pays level points and pays DNA in 100–199. Type3 pays DNA in 300–499 or otherwise a
            // value from 1 to 3.
            for (int i = 0; i < 60; i++)
            {
                Me.LootboxData.Give(LootboxManager.eType.Type1);
                Me.LootboxData.Open(LootboxManager.eType.Type1);
                Assert.InRange(Me.LootboxData.GetCountCardInOppenedLootbox(), 1, 2);
                LootboxManager.Link.GeneratePrize(LootboxManager.eType.Type1);
                Assert.NotEqual(LootboxManager.ePrizeType.LVLPoints, LootboxManager.Link.GetActualPrizeType());
                if (LootboxManager.Link.GetActualPrizeType() == LootboxManager.ePrizeType.DNA)
                    Assert.InRange(LootboxManager.Link.GetActualPrizeValue(), 100, 199);
                LootboxManager.Link.GeneratePrize(LootboxManager.eType.Type3);
                int value = LootboxManager.Link.GetActualPrizeValue();
                Assert.True(LootboxManager.Link.GetActualPrizeType() == LootboxManager.ePrizeType.DNA ? value >= 300 && value < 500 : value >= 1 && value <= 3);
            }
            // Achievement levels 1, 3 and 5 map to lootbox types 1, 2 and 3.
            Assert.Equal(new[] { LootboxManager.eType.Type1, LootboxManager.eType.Type2, LootboxManager.eType.Type3 },
                new[] { LootboxManager.Link.GetLootboxLevelForAchievement(1), LootboxManager.Link.GetLootboxLevelForAchievement(3), LootboxManager.Link.GetLootboxLevelForAchievement(5) });
        }

        [Fact]
        public void Daily_chest_gives_dna_in_thousands_or_a_single_level_point()
        {
            using var play = new Play();
            // The chest menu is fetched first so its ad reward method can be called in the loop.
            var chest = Get<MI_MenuOpenChest>();
            play.Do("tap MI_MenuMain.ClickOnDailyReward");
            for (int i = 0; i < 30; i++)
            {
                // Each tap draws a prize saved in LootboxPrize_Value: DNA in 1000–1999, level
                // points exactly 1, anything else 3–5. After 2.5 s the ad reward method is called
                // before the next tap.
                play.Do("tap MI_MenuOpenChest.TapToChest");
                int value = PlayerPrefs.GetInt("LootboxPrize_Value");
                switch (LootboxManager.Link.GetActualPrizeType())
                {
                    case LootboxManager.ePrizeType.DNA: Assert.InRange(value, 1000, 1999); break;
                    case LootboxManager.ePrizeType.LVLPoints: Assert.Equal(1, value); break;
                    default: Assert.InRange(value, 3, 5); break;
                }
                play.Do("wait 2.5");
                chest.adsRewardChestForAds();
            }
        }

        [Fact]
        public void Perks_open_with_the_rank_and_only_one_per_rank_is_chosen()
        {
            using var play = new Play();
            // Choosing rank 0 perk 0 twice leaves 1000 DNA, so repeating the same choice pays
            // nothing more.
            Me.Perks.SelectPerk(0, 0);
            Me.Perks.SelectPerk(0, 0);
            Assert.Equal(1000, Me.PlayerData.GetPlayerDNA());
            // Choosing a rank 2 perk before reaching rank 2 has no effect, so the experience
            // multiplier stays 1.
            Me.Perks.SelectPerk(2, 0);
            Assert.Equal(1f, Me.Perks.GetExpBoostMultiplier());
            Me.Ranks.SetRank(2);
            // At rank 2, perk 0 and then perk 1 are chosen. The multiplier is 1.3, the row reads
            // {2, 1}, and the Body discount stays 0.
            Me.Perks.SelectPerk(2, 0);
            Me.Perks.SelectPerk(2, 1);
            Assert.Equal(1.3f, Me.Perks.GetExpBoostMultiplier(), 3);
            Assert.Equal(new[] { 2, 1 }, new[] { Me.Perks.SelectedPerks[2, 0], Me.Perks.SelectedPerks[2, 1] });
            Assert.Equal(0, Me.LootboxData.GetSkinElementDiscount(MonsterSkin.eSkinElement.Body, new ActiveMonsterSkinElement()));
            Me.Ranks.SetRank(3);
            // The rank 3 perk 0 sets Strengthening's inactive time to 35.
            Me.Perks.SelectPerk(3, 0);
            Assert.Equal(35, Me.Abilities.GetInActiveTime(Abilities.eType.Strengthening));
        }
    }
}
