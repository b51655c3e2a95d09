/*
 * Plays whole rounds of the Game scene through Play's text commands (tap, stick, key, wait, show)
 * and checks the field, the HUD and menu text, saved PlayerPrefs and the log the session writes.
 * Each test opens its own Play session and starts a round in some mode. Many then freeze the bots
 * with QuietBots before moving the hero or a bot directly. Tests that span several rounds pass
 * through end-screen taps such as OnClickBackToMenu or OnClickNewGame before the next round
 * begins, and counters such as Data_GotDNAperRound are sometimes set by hand to give known totals.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 22 to 35: the "Game" scene, driven through the host's commands.</summary>
    public class GameTests
    {
        /// <summary>Puts the bots to sleep, as the finished quest does, so a test's round is quiet.</summary>
        static void QuietBots() => DelegatesManager.OnEnemyFreeze();

        [Fact]
        public void Round_start_fills_the_field_and_the_hud()
        {
            using var play = new Play();
            play.StartRound();
            // A default round holds 10 bots, 90 standard food, 20 cemetery food, 24 walking food,
            // 74 decoration children, 3 quest platforms and 2 round tasks. Worms are counted only
            // within 50 units of x=0, and there must be 2 there.
            Assert.Equal(10, Active<Enemy>().Length);
            Assert.Equal(90, FoodManager.Link.GetStandartFood().Count(f => f.activeSelf));
            Assert.Equal(20, FoodManager.Link.GetCemeteryFood().Count(f => f.activeSelf));
            Assert.Equal(2, Active<TrapWorm>().Count(w => Mathf.Abs(w.transform.position.x) < 50f));
            Assert.Equal(24, Active<global::WalkingFood.WalkingFood>().Length);
            Assert.Equal(74, Object.FindObjectsOfType(typeof(Decorations)).Cast<Decorations>().Single().transform.childCount);
            Assert.Equal(3, Active<QuestPlatform>().Length);
            Assert.Equal(2, RoundTasksManager.Link.ActualTasks.Count);
            Assert.Contains("DNACount: 0", play.Do("show"));

            // A Survive round starts with 15 bots and the timer text at 60.
            play.Do("tap GI_MenuEndGame.OnClickBackToMenu");
            play.StartRound("Survive");
            Assert.Equal(15, Active<Enemy>().Length);
            Assert.Contains("TimerText: 60", play.Do("show"));
        }

        [Fact]
        public void Joystick_moves_the_monster_the_camera_follows_and_the_walk_counts_from_the_spawn()
        {
            using var play = new Play();
            play.StartRound();
            QuietBots();
            // Holding the stick at +x for 1 s moves the hero between 2 and 3.5 units along x and
            // turns it to a yaw of 90 degrees. The camera's x matches the hero's to 3 decimals.
            play.Do("stick 1 0", "wait 1", "stick 0 0");
            Assert.InRange(Hero.transform.position.x, 2f, 3.5f);
            Assert.Equal(Hero.transform.position.x, Camera.main.transform.position.x, 3);
            Assert.Equal(90f, Hero.transform.eulerAngles.y, 0);

            // The next round's walk starts where its player stands, not where the last one stopped.
            play.Do("tap GI_MenuEndGame.OnClickBackToMenu");
            // TraveledDist is read before the next start and again 0.1 s into it. If the two agree
            // to 2 decimals, the jump back to the spawn added nothing.
            float walked = PlayerPrefs.GetFloat("TraveledDist");
            play.StartRound();
            play.Do("wait 0.1");
            Assert.Equal(walked, PlayerPrefs.GetFloat("TraveledDist"), 2);
        }

        [Fact]
        public void Eating_food_pays_dna_heals_and_counts()
        {
            using var play = new Play();
            play.StartRound();
            QuietBots();
            // From 50 health, one standard food pays 5 DNA to both the wallet and the round
            // counter, heals 3 up to 53, and counts one Devourer step.
            Hero.SetHealth(50f);
            Near(FoodManager.Link.GetStandartFood().First(f => f.activeSelf).GetComponent<Food>());
            play.Do("wait 0.1");
            Assert.Equal((5, 5), (Hero.PlayerData.GetPlayerDNA(), PlayerPrefs.GetInt("Data_GotDNAperRound")));
            Assert.Equal(53f, Hero.Health);
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Devourer));
        }

        [Fact]
        public void Walking_food_pays_and_respawns_and_beetles_walk_in_trains()
        {
            using var play = new Play();
            play.StartRound();
            QuietBots();
            var slider = Active<global::WalkingFood.Slider>().First();
            // Eating a slider pays 5 DNA, and the slider reappears more than 5 units from the
            // hero.
            Near(slider);
            play.Do("wait 0.1");
            Assert.Equal(5, Hero.PlayerData.GetPlayerDNA());
            Assert.True(Vector3.Distance(slider.transform.position, Hero.transform.position) > 5f);
            // Group 0 beetles form a train: three of them are followed by another group 0 beetle.
            var beetles = Active<global::WalkingFood.Beetle>().Where(b => b.GroupID == 0).ToArray();
            Assert.Equal(3, beetles.Count(b => b.FollowedBy != null && b.FollowedBy.GroupID == 0));
        }

        [Fact]
        public void Bots_bite_by_facing_and_a_killed_bot_gives_experience_and_remains_and_bots_stay_on_the_field()
        {
            using var play = new Play();
            play.StartRound();
            QuietBots();
            Enemy bot = Active<Enemy>().First();
            // UnFreeze undoes QuietBots for this one bot, and its stopped agent keeps it in place.
            // Facing -z toward the hero 2 units away, it must bite within 1.5 s.
            bot.UnFreeze();
            bot.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            Near(bot, 0f);
            bot.transform.position = Hero.transform.position + new Vector3(0f, 0f, 2f);
            bot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            play.Do("wait 1.5");
            Assert.True(Hero.Health < Hero.GetMaxHealth());

            // The bot is frozen for 100 s and left at 5 health, then dies after the "key Z"
            // command. The hero, one experience point short of level 2, reaches level 2 from the
            // kill, and exactly one currency popup appears.
            bot.Freeze(100f);
            bot.SetHealth(5f);
            Hero.PlayerData.AddPlayerExp(Hero.GetNeedExpForLevel(1) - 1);
            play.Do("key Z");
            Assert.Equal(Monster.eMonsterStatus.Death, bot.MonsterStatus);
            Assert.Equal(2, Hero.GetPlayerLevel());
            Assert.True(Object.FindObjectsOfType(typeof(PopupVisualCurrency)).Length == 1);
            // After 1.1 s the kill has left active monster remains and counted one Exterminator
            // step.
            play.Do("wait 1.1");
            Assert.Contains(FoodManager.Link.GetMonsterRemainsFood(), f => f.activeSelf);
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Exterminator));

            // After Restart(3), a 10 s round must keep every bot within 47.5 units of the centre
            // on both axes. The position is printed if the check fails.
            play.Restart(3);
            play.StartRound();
            play.Do("wait 10");
            Assert.All(Active<Enemy>(), b => Assert.True(Mathf.Abs(b.transform.position.x) <= 47.5f && Mathf.Abs(b.transform.position.z) <= 47.5f, b.transform.position.ToString()));
        }

        [Fact]
        public void Death_shows_the_end_screen_and_its_buttons_lead_on()
        {
            using var play = new Play();
            play.StartRound();
            // The round counter is set to 40 by hand, so the end screen's +40 comes from it and
            // not from play.
            PlayerPrefs.SetInt("Data_GotDNAperRound", 40);
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            string shown = play.Do("wait 0.1", "show");
            Assert.Contains("menu: GI_MenuEndGame", shown);
            Assert.Contains("DeathText: Enemies have got you", shown);
            Assert.Contains("GotDNACount: +40", shown);
            Assert.Contains("RankSteps: 0/1", shown);

            // New Game returns straight to Game status with the hero active. Dying again and
            // opening the store leaves for the Menu scene with the store shown.
            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            Assert.Equal(GameManager.eGameStatus.Game, GameManager.Link.GetGameStatus());
            Assert.True(Hero.gameObject.activeSelf);
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            play.Do("wait 0.1", "tap GI_MenuEndGame.OnClickOpenStore", "wait 0.1");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Contains("menu: MI_MenuStore", play.Do("show"));
        }

        [Fact]
        public void Rewarded_videos_revive_double_or_save_the_round_dna_until_the_offer_expires()
        {
            using var play = new Play();
            play.StartRound("Survive");
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            // The continue video restores full health, returns to Game status and counts one
            // Undying step.
            play.Do("wait 0.1", "tap GI_MenuEndGame.ClickOnButtonRewardContinueGame");
            Assert.Equal(GameManager.eGameStatus.Game, GameManager.Link.GetGameStatus());
            Assert.Equal(Hero.GetMaxHealth(), Hero.Health);
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Undying));

            play.Do("tap GI_MenuEndGame.OnClickBackToMenu");
            play.StartRound("Classic");
            // With the round counter at 30, after the double video the wallet reads 30 while the
            // end screen shows +60.
            PlayerPrefs.SetInt("Data_GotDNAperRound", 30);
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            play.Do("wait 0.1", "tap GI_MenuEndGame.ClickOnButtonRewardDoubleDNA");
            Assert.Equal(30, Hero.PlayerData.GetPlayerDNA());
            Assert.Contains("GotDNACount: +60", play.Do("show"));

            // At the next death, 0.1 s in, the double offer shows 9 seconds left. After another
            // 10.5 s the offer text is gone.
            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            Assert.Contains("DoubleDNATime: 9 sec left", play.Do("wait 0.1", "show"));
            Assert.DoesNotContain("DoubleDNATime", play.Do("wait 10.5", "show"));
        }

        [Fact]
        public void Survive_pays_300_more_for_the_minute_and_scavenger_doubles_the_target_or_loses_at_the_end()
        {
            using var play = new Play();
            play.StartRound("Survive");
            // SessionTime is set 0.05 s short of the Survive duration, so the round ends within
            // the 0.1 s wait. The counter's 20 plus 300 reach the wallet as 320.
            PlayerPrefs.SetInt("Data_GotDNAperRound", 20);
            GameManager.Link.SessionTime = GameConstants.DurationSurviveMode - 0.05f;
            string shown = play.Do("wait 0.1", "show");
            Assert.Equal(320, Hero.PlayerData.GetPlayerDNA());
            Assert.Contains("GotDNACount: +320", shown);
            Assert.Contains("DeathText: 你赢了! 你得到 20+300 DNA", shown);

            play.Do("tap GI_MenuEndGame.OnClickBackToMenu");
            play.StartRound("Scavenger");
            QuietBots();
            // Starting 5 short of the Scavenger target, one standard food (5 DNA, as in the eating
            // test) reaches the target. The wallet then gains twice the target on top of the
            // earlier 320.
            PlayerPrefs.SetInt("Data_GotDNAperRound", GameModeManager.Link.ActualNeedMoneyForWinScavengerMode() - 5);
            Near(FoodManager.Link.GetStandartFood().First(f => f.activeSelf).GetComponent<Food>());
            play.Do("wait 0.1");
            Assert.Equal(320 + 2 * GameModeManager.Link.ActualNeedMoneyForWinScavengerMode(), Hero.PlayerData.GetPlayerDNA());

            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            // A Scavenger round that runs to its end without reaching the target shows the losing
            // death text with 0 DNA.
            GameManager.Link.SessionTime = GameConstants.DurationScavengerMode - 0.05f;
            Assert.Contains("DeathText: 你输了! 你在这局获得0DNA", play.Do("wait 0.1", "show"));
        }

        [Fact]
        public void Ability_button_starts_the_selected_ability_then_its_cooldown()
        {
            using var play = new Play();
            play.StartRound();
            Hero.Abilities.GiveAbility(Abilities.eType.Acceleration);
            float speed = Hero.GetActualSpeed();
            // The button starts the given Acceleration ability, which scales speed by
            // AccelerationCoef. It has ended after 6.1 s, and a tap right after does not restart
            // it because the cooldown follows. One Virtuoso step is counted.
            play.Do("tap GI_Menu.ClickOnAbilityButton");
            Assert.True(Hero.Abilities.IsNowUsedAbility(Abilities.eType.Acceleration));
            Assert.Equal(speed * Hero.Abilities.AccelerationCoef, Hero.GetActualSpeed(), 3);
            play.Do("wait 6.1");
            Assert.False(Hero.Abilities.IsNowUsedAbility(Abilities.eType.Acceleration));
            play.Do("tap GI_Menu.ClickOnAbilityButton");
            Assert.False(Hero.Abilities.IsNowUsedAbility(Abilities.eType.Acceleration));
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Virtuoso));
        }

        [Fact]
        public void Worm_catches_and_eats_and_the_death_ball_and_dead_zone_kill()
        {
            using var play = new Play();
            play.StartRound();
            QuietBots();
            TrapWorm worm = Active<TrapWorm>().First();
            Enemy bot = Active<Enemy>().First();
            // A bot 2.4 units from the worm puts it into Hypnosis. After 3 s the worm is Ready
            // again and the bot is more than 5 units away.
            bot.transform.position = worm.transform.position + new Vector3(2.4f, 0f, 0f);
            play.Do("wait 0.1");
            Assert.Equal(TrapWorm.eWormStatus.Hypnosis, worm.WormStatus);
            play.Do("wait 3");
            Assert.Equal(TrapWorm.eWormStatus.Ready, worm.WormStatus);
            Assert.True(Vector3.Distance(worm.transform.position, bot.transform.position) > 5f);

            // At the same distance the hero is frozen, and the worm's death text appears within 4
            // s.
            Near(worm, 2.4f);
            play.Do("wait 0.1");
            Assert.Equal(FreezeStatus.StatusType.Freezed, Hero.MonsterFreeze);
            Assert.Contains("DeathText: 蠕虫杀死了你！", play.Do("wait 4", "show"));

            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            QuietBots();
            // The first pooled death ball is switched on by hand and placed beside the hero; it
            // kills within 0.1 s.
            TrapDeathBall ball = TrapsManager.Link.PoolDeathBall[0];
            ball.gameObject.SetActive(true);
            Near(ball, 2.4f);
            Assert.Contains("DeathText: Spike garbage has killed you!", play.Do("wait 0.1", "show"));

            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            QuietBots();
            DeadZoneController zone = null;
            // Polls every 0.5 s for up to 40 tries (20 s of game time) until the single active
            // DeadZoneController carries the DeathZone tag. SingleOrDefault throws if more than
            // one is active.
            for (int i = 0; i < 40 && (zone == null || zone.tag != "DeathZone"); i++)
            {
                play.Do("wait 0.5");
                zone = Active<DeadZoneController>().SingleOrDefault();
            }
            Near(zone, 0f);
            Assert.Contains("DeathText: Death zone has killed you!", play.Do("wait 0.1", "show"));
        }

        [Fact]
        public void Quest_platforms_pay_each_stage_and_the_last_freezes_the_bots()
        {
            using var play = new Play();
            play.StartRound();
            // The first platform pays AddMoneyForQuest, and each later stage leaves exactly one
            // active platform. After four more stages the wallet holds 4 × AddMoneyForQuest +
            // RewardForFinishQuest, so the fifth stage pays the finish reward instead of stage
            // money. It also gives one level point, freezes every bot and counts one Executor
            // step.
            Near(Active<QuestPlatform>().First());
            play.Do("wait 0.1");
            Assert.Equal(GameConstants.AddMoneyForQuest, Hero.PlayerData.GetPlayerDNA());
            for (int stage = 1; stage < 5; stage++)
            {
                Near(Active<QuestPlatform>().Single());
                play.Do("wait 0.1");
            }
            Assert.Equal(4 * GameConstants.AddMoneyForQuest + GameConstants.RewardForFinishQuest, Hero.PlayerData.GetPlayerDNA());
            Assert.Equal(1, Hero.PlayerData.GetPlayerLVLPoints());
            Assert.All(Active<Enemy>(), bot => Assert.Equal(FreezeStatus.StatusType.Freezed, bot.MonsterFreeze));
            Assert.Equal(1, Hero.AchievementData.GetProgress(Achievement.eType.Executor));
        }

        [Fact]
        public void Round_tasks_show_in_the_pause_menu_and_all_done_give_a_rank_step()
        {
            using var play = new Play();
            play.StartRound();
            // Opening the pause menu lists each task's description and logs a showInteractionAD
            // call with 1 and its label.
            string shown = play.Do("tap RoundTasksProgressMenu.Show", "wait 0.1", "show");
            foreach (ActualTask task in RoundTasksManager.Link.ActualTasks)
                Assert.Contains("Text: " + RoundTasksManager.Link.GetDescription(task), shown);
            Assert.Contains("showInteractionAD(1, 暂停界面)", play.Log);

            ActualTask first = RoundTasksManager.Link.ActualTasks[0];
            // Completing only the first task shows it as done, with its description.
            RoundTasksManager.Link.SetTaskStep(first.TaskID, first.MaxValue);
            shown = play.Do("wait 0.1", "show");
            Assert.Contains("Name: 完成", shown);
            Assert.Contains("Description: " + RoundTasksManager.Link.GetDescription(first), shown);
            // With every task done, the next death gives rank 1. After New Game and another death,
            // the rank and step are still (1, 0).
            foreach (ActualTask task in RoundTasksManager.Link.ActualTasks.ToArray())
                RoundTasksManager.Link.SetTaskStep(task.TaskID, task.MaxValue);
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            play.Do("wait 0.1");
            Assert.Equal(1, Hero.Ranks.GetRank());
            play.Do("tap GI_MenuEndGame.OnClickNewGame");
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            play.Do("wait 0.1");
            Assert.Equal((1, 0), (Hero.Ranks.GetRank(), Hero.Ranks.GetStep()));
        }

        [Fact]
        public void Interstitial_shows_at_death_and_escape_ends_the_game()
        {
            using var play = new Play();
            play.StartRound();
            // Death logs an interstitial request. The Escape key writes "logout" and sets
            // QuitRequested.
            Hero.TakeDamage(10000f, Active<Enemy>().First());
            play.Do("wait 0.1");
            Assert.Contains("showInteractionAD(1, 胜利失败)", play.Log);
            Assert.Contains("logout", play.Do("key Escape"));
            Assert.True(StandIn.Engine.QuitRequested);
        }
    }
}
