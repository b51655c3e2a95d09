/*
 * Exercises the round's rules one at a time. Most tests open their own Play session in a using
 * block, start a round, place the hero, bots, food or traps directly, and advance game time with
 * Play.Do wait commands before asserting. Several tests first call DelegatesManager.OnEnemyFreeze
 * so roaming bots cannot disturb the positions they set up. The culture test and the ad test
 * change process-wide state, the current culture and the ad reply, and put it back in finally
 * blocks so later tests start from it again.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The rules the round's jobs rest on: DNA per mode, fights, buffs, traps, timers, awards.</summary>
    public class GameRulesTests
    {
        /// <summary>
        /// Takes the first active enemy and stops its NavMeshAgent so it stays where a test puts
        /// it. It is not frozen, so it can still bite and be bitten. Repeated calls return the same
        /// bot as long as the order returned by Active&lt;Enemy&gt;() does not change.
        /// </summary>
        static Enemy StillBot()
        {
            Enemy bot = Active<Enemy>().First();
            bot.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            return bot;
        }

        [Fact]
        public void Food_pays_the_wallet_only_in_classic_and_remains_pay_half_in_scavenger()
        {
            // In a Survive round, eating one standard food and one walking Runner leaves the
            // wallet at 0 but the round counter at 15, so in this mode food feeds only the
            // per-round total.
            using var play = new Play();
            play.StartRound("Survive");
            DelegatesManager.OnEnemyFreeze();
            Near(FoodManager.Link.GetStandartFood().First(f => f.activeSelf).GetComponent<Food>());
            Near(Active<global::WalkingFood.Runner>().First(), -1.5f);
            play.Do("wait 0.1");
            Assert.Equal((0, 15), (Hero.PlayerData.GetPlayerDNA(), PlayerPrefs.GetInt("Data_GotDNAperRound")));

            // Backing out to the menu ends the Survive round, so the next StartRound begins a
            // separate Scavenger round.
            play.Do("tap GI_MenuEndGame.OnClickBackToMenu");
            play.StartRound("Scavenger");
            DelegatesManager.OnEnemyFreeze();
            // Remains are spawned 1.5 units beside the hero with the argument 5, and the asserted
            // round total afterwards is 7.
            FoodManager.Link.SpawnMonsterRemains(Hero.transform.position + new Vector3(1.5f, 0f, 0f), 5);
            play.Do("wait 0.1");
            Assert.Equal(7, PlayerPrefs.GetInt("Data_GotDNAperRound"));
        }

        [Fact]
        public void Bots_bite_the_player_they_face_and_bots_bite_the_bot_ahead()
        {
            using var play = new Play();
            play.StartRound();
            Enemy bot = StillBot();
            // The hero faces +z (identity rotation), and the bot stands 2 units ahead at +z, also
            // facing +z, so its back is to the hero and the first bite must leave the hero at full
            // health.
            Hero.transform.rotation = Quaternion.identity;
            bot.transform.position = Hero.transform.position + new Vector3(0f, 0f, 2f);
            bot.transform.rotation = Quaternion.identity;
            MonstersFighting.PlayerWithEnemy(Hero, bot);
            Assert.Equal(Hero.GetMaxHealth(), Hero.Health);
            // Turned 180 degrees, the bot faces the hero and its bite lands. The expected loss is
            // its improved damage times its older-bot coefficient, compared to 3 decimal places.
            bot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            MonstersFighting.PlayerWithEnemy(Hero, bot);
            Assert.Equal(Hero.GetMaxHealth() - bot.GetDamageFromImprove() * bot.GetOlderBotDamageCoef(), Hero.Health, 3);
            // A frozen bot deals no damage even while it faces the hero.
            bot.Freeze(10f);
            float health = Hero.Health;
            MonstersFighting.PlayerWithEnemy(Hero, bot);
            Assert.Equal(health, Hero.Health);

            // The second bot stands 2 units further along +z and faces +z, so the first bot now
            // faces its back. Only the bot being faced loses health.
            Enemy other = Active<Enemy>().Skip(1).First();
            other.transform.position = bot.transform.position + new Vector3(0f, 0f, 2f);
            other.transform.rotation = Quaternion.identity;
            bot.transform.rotation = Quaternion.identity;
            float otherHealth = other.Health, botHealth = bot.Health;
            MonstersFighting.EnemyWithEnemy(bot, other);
            Assert.True(other.Health < otherHealth);
            Assert.Equal(botHealth, bot.Health);
        }

        [Fact]
        public void Buffs_raise_damage_and_speed_shield_slow_and_pay_dna_after_a_death_too()
        {
            using var play = new Play();
            play.StartRound();
            float damage = Hero.GetDamageFromImprove(), speed = Hero.GetActualSpeed();
            // With both buffs active, damage and speed equal their base values times the ability
            // coefficients, compared to 3 decimals.
            Hero.Buffs.ActivateBuff(Buffs.BuffsTypes.IncDamage);
            Hero.Buffs.ActivateBuff(Buffs.BuffsTypes.IncSpeed);
            Assert.Equal(damage * Hero.Abilities.StrengtheningCoef, Hero.GetDamageFromImprove(), 3);
            Assert.Equal(speed * Hero.Abilities.AccelerationCoef, Hero.GetActualSpeed(), 3);
            // GodMode absorbs the whole 50 damage, and it is no longer active after 30.1 s of game
            // time.
            Hero.Buffs.ActivateBuff(Buffs.BuffsTypes.GodMode);
            Hero.TakeDamage(50f, StillBot());
            Assert.Equal(Hero.GetMaxHealth(), Hero.Health);
            play.Do("wait 30.1");
            Assert.False(Hero.Buffs.IsBuffActive(Buffs.BuffsTypes.GodMode));

            // The hero is killed and New Game starts another round. BonusDNA must still add
            // defaultBuffBonusDNA to the wallet there, which is the "after a death" part of the
            // test name.
            Hero.TakeDamage(10000f, StillBot());
            play.Do("wait 0.1", "tap GI_MenuEndGame.OnClickNewGame");
            int dna = Hero.PlayerData.GetPlayerDNA();
            Hero.Buffs.ActivateBuff(Buffs.BuffsTypes.BonusDNA);
            Assert.Equal(dna + GameConstants.defaultBuffBonusDNA, Hero.PlayerData.GetPlayerDNA());
            // Deceleration scales speed to 0.4 of the speed read before any buff. The expectation
            // therefore assumes that the earlier IncSpeed no longer applies in the new round.
            Hero.Buffs.ActivateBuff(Buffs.BuffsTypes.Deceleration, 5f);
            Assert.Equal(speed * 0.4f, Hero.GetActualSpeed(), 3);
        }

        [Fact]
        public void Traps_give_a_buff_curse_slow_down_heal_and_block()
        {
            using var play = new Play();
            play.StartRound();
            DelegatesManager.OnEnemyFreeze();
            TrapBuffRock rock = Active<TrapBuffRock>().First();
            int taken = 0;
            // Counts each OnMonsterTakeBuffRock event raised during the rest of the test.
            DelegatesManager.OnMonsterTakeBuffRock += monster => taken++;
            // A decoration rigidbody moved 1.5 units beside the rock must not take it, so the
            // count is still 0 after the wait.
            Active<Rigidbody>().First(body => body.gameObject.tag == "Decoration").transform.position = rock.transform.position + new Vector3(1.5f, 0f, 0f);
            play.Do("wait 0.1");
            Assert.Equal(0, taken);
            // The hero beside the rock takes it: the rock goes inactive, exactly one event fires,
            // and the Mason achievement advances by one.
            Near(rock, 1.9f);
            play.Do("wait 0.1");
            Assert.False(rock.isActive);
            Assert.Equal(1, taken);
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Mason));
            // Clears the rock's buff so the following trap checks see only the buffs those traps
            // give.
            Hero.Buffs.DeActivateAllBuffs();

            // Standing on the damage trap for 1.1 s both hurts the hero and applies the TakeDamage
            // curse.
            Hero.transform.position = Active<TrapDebuffDamage>().First().transform.position;
            play.Do("wait 1.1");
            Assert.True(Hero.Health < Hero.GetMaxHealth());
            Assert.True(Hero.Buffs.IsBuffActive(Buffs.BuffsTypes.TakeDamage));

            // Moving onto the deceleration trap adds Deceleration, and the check that TakeDamage
            // is gone expects the curse not to persist past this move.
            Hero.transform.position = Active<TrapDeceleration>().First().transform.position;
            play.Do("wait 0.1");
            Assert.True(Hero.Buffs.IsBuffActive(Buffs.BuffsTypes.Deceleration));
            Assert.False(Hero.Buffs.IsBuffActive(Buffs.BuffsTypes.TakeDamage));

            // Starting at 50 health, 0.6 s within 2.9 units of the heal trap must raise health.
            Hero.SetHealth(50f);
            Near(Active<TrapMonsterHeal>().First(), 2.9f);
            play.Do("wait 0.6");
            Assert.True(Hero.Health > 50f);

            TrapGigantCrab crab = Active<TrapGigantCrab>().First();
            // Placed 1 unit from the crab, the hero is at least 3.9 units away 0.1 s later, so the
            // crab pushes monsters out instead of letting them close.
            Hero.transform.position = crab.transform.position + new Vector3(1f, 0f, 0f);
            play.Do("wait 0.1");
            Assert.True(Vector3.Distance(Hero.transform.position, crab.transform.position) >= 3.9f);
        }

        [Fact]
        public void Scavenger_revives_after_five_seconds_unless_the_round_ends_sooner()
        {
            using var play = new Play();
            play.StartRound("Scavenger");
            Hero.TakeDamage(10000f, StillBot());
            // Dying in Scavenger shows the recover menu instead of the end screen. After 5.1 s the
            // round is back in Game status with the hero active.
            Assert.Contains("menu: GI_MenuRecoverScavenger", play.Do("wait 0.1", "show"));
            play.Do("wait 5.1");
            Assert.Equal(GameManager.eGameStatus.Game, GameManager.Link.GetGameStatus());
            Assert.True(Hero.gameObject.activeSelf);

            // With only 3 s of the Scavenger duration left, a 5 s revive would outlast the round,
            // so a death goes straight to the end screen.
            GameManager.Link.SessionTime = GameConstants.DurationScavengerMode - 3f;
            Hero.TakeDamage(10000f, StillBot());
            string shown = play.Do("wait 0.1", "show");
            Assert.Contains("menu: GI_MenuEndGame", shown);
            Assert.DoesNotContain("menu: GI_MenuRecoverScavenger", shown);
        }

        [Fact]
        public void All_tasks_done_give_one_rank_step_and_at_the_last_rank_100_dna()
        {
            using var play = new Play();
            play.StartRound();
            // At the last rank index (MAX_COUNT_RANKS - 1), finishing every task pays 100 DNA
            // instead of a rank step, so the step stays 0.
            Hero.Ranks.SetRank(RanksAndPerksManager.MAX_COUNT_RANKS - 1);
            // ToArray takes a copy first, so AddTaskStep can change ActualTasks without breaking
            // the loop.
            foreach (ActualTask task in RoundTasksManager.Link.ActualTasks.ToArray())
                RoundTasksManager.Link.AddTaskStep(task.TaskID, task.MaxValue);
            // The award is requested twice, yet the wallet holds 100, so one completed set pays
            // only once.
            RoundTasksManager.Link.GiveAwardForTask();
            RoundTasksManager.Link.GiveAwardForTask();
            Assert.Equal(100, Hero.PlayerData.GetPlayerDNA());
            Assert.Equal(0, Hero.Ranks.GetStep());
        }

        [Fact]
        public void Bots_go_to_the_cemetery_only_by_their_health_rolls()
        {
            using var play = new Play();
            play.StartRound();
            Enemy bot = StillBot();
            bot.Health = bot.GetMaxHealth() * 0.5f;
            // At half health, the 40 rolls must contain both answers. At 20% health, none of the
            // 40 rolls may send the bot to the cemetery. The first check relies on 40 rolls being
            // enough to see both outcomes.
            var answers = Enumerable.Range(0, 40).Select(_ => bot.IsBotVisitOnCemetery()).ToArray();
            Assert.Contains(true, answers);
            Assert.Contains(false, answers);
            bot.Health = bot.GetMaxHealth() * 0.2f;
            Assert.DoesNotContain(true, Enumerable.Range(0, 40).Select(_ => bot.IsBotVisitOnCemetery()));
        }

        [Fact]
        public void Bots_forget_what_left_their_area_and_turn_aside_at_a_border_while_fleeing()
        {
            using var play = new Play();
            play.StartRound();
            var areas = StillBot().GetComponent<SporeAI.Handler>().DetectionAreaHandler;
            // One food is reported, then an empty list, and FoodInArea must be empty afterwards:
            // anything missing from the latest report is dropped.
            areas.ReceiveDetectedObjects(new List<DetectedObject> { new DetectedObject { gameObject = FoodManager.Link.GetStandartFood().First(f => f.activeSelf) } });
            areas.ReceiveDetectedObjects(new List<DetectedObject>());
            Assert.Empty(areas.DetectedFoodInArea.FoodInArea);

            Enemy bot = Active<Enemy>().Last();
            // The bot at x=42 flees from the hero at x=36, which pushes it toward +x and the field
            // edge. After 2 s it must be more than 2 units off z=0, having turned along the
            // border.
            bot.transform.position = new Vector3(42f, 0f, 0f);
            Hero.transform.position = new Vector3(36f, 0f, 0f);
            SporeAI.Delegates.ChangeBotBehaviour(bot, SporeAI.Handler.BehaviourType.RunAway, Hero);
            play.Do("wait 2");
            Assert.True(Mathf.Abs(bot.transform.position.z) > 2f);
        }

        [Fact]
        public void An_older_bots_health_bar_shows_its_share_of_the_raised_maximum()
        {
            using var play = new Play();
            play.StartRound();
            Enemy bot = StillBot();
            // One level above the hero, the bot has a raised maximum health. Setting 90% of that
            // maximum must shrink the bar to 90% of its full width, compared to 3 decimals.
            bot.Level = Hero.Level + 1;
            var fill = bot.GetComponentInChildren<FillSpriteRenderer>().GetComponent<SpriteRenderer>();
            bot.SetHealth(bot.GetMaxHealth());
            float full = fill.size.x;
            bot.SetHealth(bot.GetMaxHealth() * 0.9f);
            Assert.Equal(full * 0.9f, fill.size.x, 3);
        }

        [Fact]
        public void A_beetle_group_eaten_whole_comes_back()
        {
            using var play = new Play();
            play.StartRound();
            // Every beetle of group 1 dies at once, and within 0.1 s each of them is active again.
            var group = Active<global::WalkingFood.Beetle>().Where(b => b.GroupID == 1).ToArray();
            foreach (var beetle in group) beetle.OnDeath();
            play.Do("wait 0.1");
            Assert.All(group, beetle => Assert.True(beetle.gameObject.activeSelf));
        }

        [Fact]
        public void Remote_float_lists_read_period_decimals_on_a_comma_decimal_device()
        {
            // Builds a culture that writes ',' for decimals and '.' for grouping, and installs it
            // as the current culture. The device culture is restored in finally. "0.5,2" must
            // still read as 0.5 and 2, so the list splits on commas and reads '.' as the decimal
            // point whatever the current culture.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
            CultureInfo device = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = comma;
            try
            {
                Assert.Equal(new[] { 0.5f, 2f }, Helper.ReadDataFromStringToFloat("0.5,2"));
            }
            finally
            {
                CultureInfo.CurrentCulture = device;
            }
        }

        [Fact]
        public void An_ad_rate_of_zero_shows_no_interstitial()
        {
            using var play = new Play();
            // This reply differs from the one restored in finally only in its first value, 0 here.
            // Restart follows so that the session starts again with it in place.
            AndroidJavaObject.OpenReply = "0,100,100;300,300,300;300;";
            try
            {
                play.Restart();
                // Marks the log length so the later check sees only lines written after this
                // point.
                int from = play.Log.Length;
                Assert.Contains("insert not show", play.Do("tap MI_MenuMain.Show"));
                // Even 300 direct ShowInsert calls must log no interstitial display.
                for (int i = 0; i < 300; i++) YAdsController.ShowInsert(1, "test");
                Assert.DoesNotContain("showInteractionAD", play.Log.Substring(from));
            }
            finally
            {
                // Restores the reply with 100 in its first place so later sessions do not inherit
                // the zero rate.
                AndroidJavaObject.OpenReply = "100,100,100;300,300,300,300,300,300;300;";
            }
        }
    }
}
