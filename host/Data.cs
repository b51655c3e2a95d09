/*
 * Supplies the inspector data for the persistent managers and the monster pieces both scenes
 * share. SkinCatalogue builds a grid of categories by types; each type holds a fixed count of
 * fore-limb, body, hind-limb and misc parts, each part with its own blank mesh, icon and material.
 * Achievements and RoundTasks map table entries onto enum values by index, so their tables must
 * follow the enum order. Monster assembles a body and gives it a fresh controller from
 * MonsterController, whose event names are the functions its animation events call.
 */
using System.Collections.Generic;
using Game;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The inspector data of the persistent managers: the skin-part catalogue, abilities,
    /// achievements with their level thresholds, round tasks, rank steps; and the prefabs and
    /// controllers both scenes use (status bar, monster).
    /// </summary>
    internal static class Data
    {
        /// <summary>[category][type] with three parts of each kind; costs and stats come from remote settings.</summary>
        public static MonsterSkinCategory[] SkinCatalogue()
        {
            // Array sizes come from GameConstants, and each index is cast to the skin enums. An
            // index past an enum's last defined value would appear as a bare number in the names.
            var categories = new MonsterSkinCategory[GameConstants.FORM_COUNT_CATEGORIES];
            for (int c = 0; c < categories.Length; c++)
            {
                categories[c] = new MonsterSkinCategory { TypeName = ((MonsterSkin.eSkinCategory)c).ToString(), TypeElement = new MonsterSkinTypeElement[GameConstants.FORM_COUNT_TYPES_IN_CATEGORY] };
                for (int t = 0; t < GameConstants.FORM_COUNT_TYPES_IN_CATEGORY; t++)
                {
                    // This local function captures the current c and t. It is called once per part
                    // kind for each type, so every kind gets its own array and its own assets.
                    MonsterSkinElement[] Parts(MonsterSkin.eSkinElement part)
                    {
                        var parts = new MonsterSkinElement[GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE];
                        for (int i = 0; i < parts.Length; i++)
                        {
                            // Names join the category, type and part names and the index with
                            // underscores. For example, index 2 of the Body part ends in
                            // "_Body_2", after the two enum names.
                            string name = (MonsterSkin.eSkinCategory)c + "_" + (MonsterSkin.eSkinType)t + "_" + part + "_" + i;
                            // Identifier restarts at 0 in every part array, so a part is only
                            // unique together with its category, type and part kind.
                            parts[i] = new MonsterSkinElement
                            {
                                Identifier = i, Category = (MonsterSkin.eSkinCategory)c, Type = (MonsterSkin.eSkinType)t, PartType = part,
                                Mesh = new Mesh { name = name }, Icon = new Sprite { name = name }, Material = new Material { name = name },
                            };
                        }
                        return parts;
                    }
                    categories[c].TypeElement[t] = new MonsterSkinTypeElement
                    {
                        TypeElementName = ((MonsterSkin.eSkinType)t).ToString(),
                        ForeLimbs = Parts(MonsterSkin.eSkinElement.ForeLimbs), Body = Parts(MonsterSkin.eSkinElement.Body),
                        HindLimbs = Parts(MonsterSkin.eSkinElement.HindLimbs), Misc = Parts(MonsterSkin.eSkinElement.Misc),
                    };
                }
            }
            return categories;
        }

        /// <summary>
        /// One entry per listed ability, each with its price; four types are given here.
        /// </summary>
        public static AbilitiesElement[] Abilities() => new[]
        {
            new AbilitiesElement { Type = global::Abilities.eType.Strengthening, Cost = 500 },
            new AbilitiesElement { Type = global::Abilities.eType.Acceleration, Cost = 1000 },
            new AbilitiesElement { Type = global::Abilities.eType.Double_DNA, Cost = 2000 },
            new AbilitiesElement { Type = global::Abilities.eType.Invulnerability, Cost = 3000 },
        };

        /// <summary>In Achievement.eType order; one level of 1 for the single-step ones.</summary>
        public static List<Achievement> Achievements()
        {
            // These threshold tables are shared by several achievement types; the rest use tables
            // of their own.
            int[] single = { 1 }, count = { 1, 5, 10, 25, 50 }, many = { 10, 50, 100, 500, 1000 };
            var levels = new Dictionary<Achievement.eType, int[]>
            {
                [Achievement.eType.Socializer] = single, [Achievement.eType.Critic] = single,
                [Achievement.eType.Follower] = new[] { 2, 3, 5, 7, 10 }, [Achievement.eType.Exterminator] = many,
                [Achievement.eType.Monstercrafter] = new[] { 20, 40, 60, 80, 100 }, [Achievement.eType.Executor] = count,
                [Achievement.eType.Devourer] = new[] { 100, 500, 1000, 5000, 10000 }, [Achievement.eType.Victim_of_worm] = count,
                [Achievement.eType.Victim_of_ball] = count, [Achievement.eType.Victim_of_peers] = count,
                [Achievement.eType.Organic_guru] = single, [Achievement.eType.Techno_guru] = single,
                [Achievement.eType.Fan] = count, [Achievement.eType.Watcher] = count, [Achievement.eType.Pro_survivor] = count,
                [Achievement.eType.Pro_scavenger] = count, [Achievement.eType.Stoic] = new[] { 1, 2, 3, 4, 5 },
                [Achievement.eType.Sprinter] = new[] { 1, 5, 10, 20, 30 }, [Achievement.eType.Athlete] = new[] { 1, 5, 10, 20, 30 },
                [Achievement.eType.Wrestler] = new[] { 1, 5, 10, 20, 30 }, [Achievement.eType.Virtuoso] = many,
                [Achievement.eType.Mason] = many, [Achievement.eType.Rambler] = new[] { 1, 5, 10, 50, 100 },
                [Achievement.eType.Treasure_hunter] = count, [Achievement.eType.Masochist] = new[] { 100, 1000, 5000, 10000, 50000 },
                [Achievement.eType.Sadist] = new[] { 100, 1000, 5000, 10000, 50000 }, [Achievement.eType.Undying] = count,
                [Achievement.eType.Trader] = new[] { 1000, 5000, 10000, 50000, 100000 }, [Achievement.eType.Goliath] = new[] { 1, 3, 5, 7, 10 },
                [Achievement.eType.David] = new[] { 1, 3, 5, 7, 10 },
            };
            var list = new List<Achievement>();
            // Every index from 0 up to the enum's count is looked up. Each Achievement.eType value
            // in that range therefore needs an entry in levels, or the dictionary lookup throws
            // KeyNotFoundException.
            for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<Achievement.eType>(); i++)
            {
                int[] steps = levels[(Achievement.eType)i];
                // The List<int> constructor copies the steps, so achievements that share a table
                // never share a list. MaximumValue is the last step: 10 for Follower's 2, 3, 5, 7,
                // 10, and 1 for the single-step ones.
                list.Add(new Achievement { Name = (Achievement.eType)i, Description = string.Empty, LevelValue = new List<int>(steps), MaximumValue = steps[steps.Length - 1] });
            }
            return list;
        }

        public static RoundTasksManager.Task[] RoundTasks()
        {
            // There is one text per task in RoundTasksManager.eTask order, because the array index
            // becomes the TaskID. The %value% marker is kept as written.
            string[] descriptions =
            {
                "Kill %value% enemies", "Collect %value% food items", "Use bonus stone %value% times", "Activate skill %value% times",
                "Eat %value% small monsters", "Walk on black ground for %value% sec", "Recover %value% HP", "Die from %value%",
                "Suffer %value% damage", "Complete quest", "Walk the distance of %value% miles",
            };
            // The task count follows this array, which has eleven entries. An eTask value beyond
            // the array gets no task.
            var tasks = new RoundTasksManager.Task[descriptions.Length];
            for (int i = 0; i < tasks.Length; i++) tasks[i] = new RoundTasksManager.Task { TaskID = (RoundTasksManager.eTask)i, Description = descriptions[i] };
            return tasks;
        }

        public static int[] StepsBetweenRanks() => new[] { 1, 2, 2, 3, 3, 4, 4 };

        /// <summary>The bar over a monster's head: health fill, nickname, debug text, icon.</summary>
        public static GameObject StatusBarPrefab()
        {
            // The bar sits 2.5 units up in local space, relative to whatever it is parented to.
            // Each child object carries a tag of its own.
            GameObject bar = Build.Prefab("StatusBar");
            bar.transform.localPosition = new Vector3(0f, 2.5f, 0f);
            bar.AddComponent<MonsterStatusBar>();
            // The SpriteRenderer and the FillSpriteRenderer are put on the same fill object.
            GameObject fill = Build.Obj("HealthFill", bar.transform, "StatusBar_HealthFill");
            fill.AddComponent<SpriteRenderer>();
            fill.AddComponent<FillSpriteRenderer>();
            Build.Obj<TextMesh>("Name", bar.transform, "StatusBar_Name");
            Build.Obj<TextMesh>("Debug", bar.transform, "StatusBar_Debug");
            Build.Obj<SpriteRenderer>("Icon", bar.transform, "StatusBar_Icon");
            return bar;
        }

        /// <summary>
        /// Idle and moving, attack, death (its end spawns the remains and respawns a bot) and death in
        /// the worm (its end reports the death from the worm).
        /// </summary>
        public static AnimatorController MonsterController() => Build.Controller(
                Build.State("Idle", "Idle", loop: true),
                Build.State("Move", "Move", loop: true),
                Build.State("Attack", "Attack", 0.5f, "Idle"),
                Build.State("Death", "Death", 1f).Event(1f, "SpawnMonsterRemainsAfterDeath").Event(1f, "SpawnMonsterAfterDeathAnimation"),
                Build.State("DeathFromWorm", "Death", 1f).Event(1f, "OnDeathFromWorm"))
            .On("IsDeath", "Death").On("DeathFromWorm", "DeathFromWorm").On("isAttack", "Attack")
            .When("isMoved", true, "Move", "Idle").When("isMoved", false, "Idle", "Move");

        /// <summary>A monster body: the Skin_* parts, the heal and sleep effects, collider and body.</summary>
        public static GameObject Monster(string name, string tag, Transform parent = null)
        {
            GameObject monster = Build.Obj(name, parent, tag);
            // Each skin part is a SkinnedMeshRenderer child whose name and tag are both the part
            // name.
            foreach (string part in new[] { "Skin_ForeLimbs", "Skin_Body", "Skin_HindLimbs", "Skin_Misc" })
                Build.Obj<SkinnedMeshRenderer>(part, monster.transform, part);
            // HealEffect starts inactive, while SleepEffect starts active.
            Build.Obj<ParticleSystem>("HealEffect", monster.transform, "HealEffect", false);
            Build.Obj<ParticleSystem>("SleepEffect", monster.transform, "MonsterSleepEffect");
            monster.AddComponent<CapsuleCollider>().radius = 1f;
            // Freezing rotation keeps physics contacts from tipping the capsule body over.
            monster.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            monster.AddComponent<AudioSource>();
            // MonsterController runs again for every call, so each monster gets its own controller
            // instance.
            monster.Animate(MonsterController());
            return monster;
        }
    }
}
