/*
 * Deals a round's set of tasks, stores their progress and completion, and pays a reward once all
 * of them are done. A single instance survives scene loads and is reached through Link.
 * RoundTasksDelivery feeds it progress through AddTaskStep and SetTaskStep, which clamp at each
 * task's target and raise OnPlayerCompletedTask once. GiveNewTasks deals a set only when the list
 * is empty or fully completed, with targets scaled from the player's level. A PlayerPrefs flag,
 * cleared whenever such a set is dealt, stops the reward being paid twice.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using static Helper;

namespace Game
{
    public class RoundTasksManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance's Awake; later instances destroy themselves.
        /// </summary>
        public static RoundTasksManager Link { get; private set; }

        /// <summary>
        /// Order matters: the integer values index the Tasks array in GetDescription and are the
        /// indices drawn in GiveTasks.
        /// </summary>
        public enum eTask
        {
            Task1,
            Task2,
            Task3,
            Task4,
            Task5,
            Task6,
            Task7,
            Task8,
            Task9,
            Task10,
            Task11
        }


        /// <summary>
        /// Starts at 1, so a drawn Task8 target is always a named cause. The names, with
        /// underscores turned into spaces, must be keys of dicDeath.
        /// </summary>
        public enum eDeathFrom
        {
            worm = 1,
            enemy,
            spiky_ball,
            curse
        }

        [Serializable]
        public class Task
        {
            public eTask TaskID;
            public string Description;
        }
        /// <summary>
        /// Read by eTask value, so element i must describe task i. The text %value% marks where the
        /// target is inserted.
        /// </summary>
        [ArrayElementTitle("TaskID")]
        public Task[] Tasks;

        private Player _player;

        /// <summary>
        /// Tasks of the current round; GiveTasks adds at most one per eTask.
        /// </summary>
        public List<ActualTask> ActualTasks = new List<ActualTask>();

        void Awake()
        {
            if (Link)
            {
                // DestroyImmediate removes the duplicate at once, so its Start never runs.
                DestroyImmediate(gameObject);
                return;
            }
            Link = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            Debug.Log("RoundTasksManager=============>");
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            // Tasks are dealt before descriptions are replaced. The replacement keys on the exact
            // inspector text, and a description with no matching key is left as is.
            GiveNewTasks();
            for (int i = 0; i < Tasks.Length; i++)
            {
                if (dic.ContainsKey(Tasks[i].Description))
                {
                    Tasks[i].Description = dic[Tasks[i].Description];
                }
            }
        }


        public void GiveNewTasks()
        {
            if (_player == null)
            {
                _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            }

            int countNeedTask = 0;
            for (int i = 0; i < ActualTasks.Count; i++)
            {
                if (ActualTasks[i].isCompleted)
                {
                    countNeedTask++;
                }
            }

            // Calling this mid-round keeps the current tasks. Rank 0 players get two tasks and
            // others three, and deleting the award flag lets GiveAwardForTask pay for the new set.
            if (ActualTasks.Count < 1 || IsCompletedAllTasks())
            {
                if (_player.Ranks.GetRank() == 0)
                {
                    GiveTasks(2);
                }
                else
                {
                    GiveTasks(3);
                }
                PlayerPrefs.DeleteKey("RoundTasks_GaveAward");
            }

        }

        /// <summary>
        /// An empty list counts as not completed, so no reward can be paid before tasks are dealt.
        /// </summary>
        public bool IsCompletedAllTasks()
        {
            return ActualTasks.Count >= 1 && GetCountCompletedTasks() == ActualTasks.Count;
        }

        public int GetCountCompletedTasks()
        {
            int countCompleted = 0;

            for (int i = 0; i < ActualTasks.Count; i++)
            {
                if (ActualTasks[i].isCompleted)
                {
                    countCompleted++;
                }
            }

            return countCompleted;
        }

        //Вызывается для новой игры
        public void ResetRoundProgress()
        {
            // Keeps the same tasks but zeroes their progress and completion. Deleting the distance
            // key restarts Task11 from zero.
            for (int i = 0; i < ActualTasks.Count; i++)
            {
                ActualTasks[i].isCompleted = false;
                ActualTasks[i].Value = 0;
            }

            PlayerPrefs.DeleteKey("TaskTraveledDist");
        }

        //Даётся задание не по пройденному игроком пути, а по прокачке игрока
        public void GiveTasks(int giveCount)
        {
            _player.GetPlayerLevel();

            // Clearing first makes this replace the whole set instead of adding to it.
            ActualTasks.Clear();

            //Составление вероятности получения заданий
            List<int> l_probability = new List<int>();
            // All weights are equal, and the list has one entry per eTask, so a drawn index is an
            // eTask value.
            for (int i = 0; i < EnumUtil.GetCountEnumElements<eTask>(); i++)
            {
                l_probability.Add(9);
            }

            int countCircles = 0;
            // Duplicates are skipped and drawn again. The loop stops after 101 draws even if fewer
            // than giveCount tasks were dealt, which is also how it ends when GiveTask adds
            // nothing because the player is missing.
            do
            {
                int rndTaskID = RandomDistrib.GetRandomElementIndex(l_probability);

                //Если рандом выдал задание, которое ещё не выдавалось
                if (ActualTasks.Find(x => (int)x.TaskID == rndTaskID) == null)
                {
                    GiveTask((eTask)rndTaskID);
                }

                countCircles++;
            }
            while (countCircles <= 100 && ActualTasks.Count < giveCount);
        }


        void GiveTask(eTask task)
        {
            Player player = _player;
            if (player == null)
            {
                return;
            }

            int maxValue = 1;

            

            // Targets grow with the player's level, and integer division makes some grow in steps.
            // At level 25, Task1 needs 2 + 25/10 = 4, Task3 needs 2 + 25/20 = 3 and Task5 needs 5
            // + 25/5 = 10.
            switch (task)
            {
                case eTask.Task1: //Убить target существ
                    maxValue = 2 + player.Level / 10;
                    break;
                case eTask.Task2: //Собрать food еды
                    maxValue = 20 + player.Level;
                    break;
                case eTask.Task3: //Использовать бонус target раз
                    maxValue = 2 + player.Level / 20;
                    break;
                case eTask.Task4: //Использовать умение target раз
                    maxValue = 2 + player.Level / 20;
                    break;
                case eTask.Task5: //Съесть еды ожившей target раз
                    maxValue = 5 + player.Level / 5;
                    break;
                case eTask.Task6: //Походить по mass
                    maxValue = 20 + player.Level;
                    break;
                case eTask.Task7: //Восстановить mass очков здоровья
                    // Scales maximum health by 1.5 plus one hundredth per level: 200 max health at
                    // level 50 gives 200 × 2.0 = 400.
                    maxValue = Mathf.RoundToInt(player.GetMaxHealth() * (1.5f + player.Level / 100f));
                    break;
                case eTask.Task8: //Умереть
                    // Here the target is a death cause rather than a count. Random.Range with int
                    // bounds excludes the upper bound, so it draws from 1 up to the number of
                    // eDeathFrom members.
                    maxValue = UnityEngine.Random.Range(1, EnumUtil.GetCountEnumElements<eDeathFrom>() + 1);
                    break;
                case eTask.Task9: //Получить mass урона
                    maxValue = Mathf.RoundToInt(player.GetMaxHealth() * (2f + player.Level / 100f));
                    break;
                case eTask.Task10://Выполнить задание
                    maxValue = 1;
                    break;
                case eTask.Task11://Пройти расстояние target mile
                    maxValue = 2;
                    // Starts the walked distance from zero for the newly dealt Task11.
                    PlayerPrefs.DeleteKey("TaskTraveledDist");
                    break;
            }

            ActualTasks.Add(new ActualTask(task, maxValue));
        }


        /// <summary>
        /// True for any dealt task, completed or not. AddTaskStep and SetTaskStep are what ignore
        /// completed tasks.
        /// </summary>
        public bool IsActualTask(eTask task)
        {
            return ActualTasks.Count >= 1 && ActualTasks.Find(x => x.TaskID == task) != null;
        }

        /// <summary>
        /// Adds to the current progress through SetTaskStep, so the same clamping and completion
        /// event apply. Tasks not dealt are ignored.
        /// </summary>
        public void AddTaskStep(eTask task, int value)
        {
            ActualTask find = ActualTasks.Find(x => x.TaskID == task);
            if(find != null)
            {
                if(find.isCompleted)
                {
                    return;
                }
                SetTaskStep(task, find.Value + value);
            }
        }

        //Прогресс задания ставится на определённое значение
        public void SetTaskStep(eTask task, int value)
        {
            ActualTask find = ActualTasks.Find(x => x.TaskID == task);
            if (find != null)
            {
                if (find.isCompleted)
                {
                    return;
                }
                find.Value = value;

                // Reaching or passing the target latches completion and clamps Value: 18 + 5
                // against a target of 20 stores 20. The early return above makes the completion
                // event fire only once per task.
                if(find.Value >= find.MaxValue)
                {
                    find.isCompleted = true;
                    find.Value = find.MaxValue;

                    //Событие о том, что завершено задание
                    DelegatesManager.OnPlayerCompletedTask(find);
                }
            }
        }

        /// <summary>
        /// Returns the target, not the progress, or -1 when the task is not dealt. Task8 matching
        /// reads the required death cause from it, and -1 matches no cause.
        /// </summary>
        public int GetCountTaskStep(eTask task)
        {
            ActualTask find = ActualTasks.Find(x => x.TaskID == task);
            if (find != null)
            {
                return find.MaxValue;
            }

            return -1;
        }

        public string GetDescription(ActualTask task)
        {
            // Indexes by eTask value, so Tasks must hold an entry for every task in enum order.
            string description = Tasks[(int)task.TaskID].Description;

            if (description.IndexOf("%value%") != -1)
            {
                int plugValue = task.MaxValue;

                // For Task8 the target is cast back to eDeathFrom, and its name, with underscores
                // as spaces, is looked up in dicDeath. A name missing from dicDeath throws
                // KeyNotFoundException.
                if(task.TaskID == eTask.Task8)
                {
                    eDeathFrom death = (eDeathFrom)task.MaxValue;
                    string deathName = death.ToString();
                    if (deathName.IndexOf("_") != -1)
                    {
                        deathName = deathName.Replace("_", " ");
                    }
                    deathName = dicDeath[deathName];
                    description = description.Replace("%value%", deathName);
                }
                else
                {
                    description = description.Replace("%value%", plugValue.ToString());
                }
            }

            return description;
        }

        public void GiveAwardForTask()
        {
            if (!IsCompletedAllTasks())
            {
                return;
            }

            //Выдавалась ли награда
            if (PlayerPrefs.GetInt("RoundTasks_GaveAward") == 1)
            {
                return;
            }

            // The flag is set before paying, so repeated calls for the same set return early.
            PlayerPrefs.SetInt("RoundTasks_GaveAward", 1);

            // At the last rank the reward is 100 DNA instead of a rank step.
            if (_player.Ranks.GetRank() == RanksAndPerksManager.MAX_COUNT_RANKS - 1)
            {
                _player.PlayerData.AddPlayerDNA(100);
            }
            else
            {
                _player.Ranks.AddStep(1);
            }
        }
        /// <summary>
        /// Keys are eDeathFrom names with underscores replaced by spaces, as GetDescription builds
        /// them.
        /// </summary>
        public static Dictionary<string, string> dicDeath = new Dictionary<string, string>
        {
            { "worm", "蠕虫"},
            { "enemy", "敌人" },
            { "spiky ball", "尖球" },
            { "curse", "诅咒" }
        };
        /// <summary>
        /// Keys must match the inspector descriptions exactly. Each replacement keeps %value%, so
        /// GetDescription can still insert the target afterwards.
        /// </summary>
        public static Dictionary<string, string> dic = new Dictionary<string, string>
        {
            { "Kill %value% enemies","杀死%value%敌人"},
            { "Collect %value% food items","收集%value%个食物" },
            { "Use bonus stone %value% times","使用奖励石%value%次" },
            { "Activate skill %value% times","激活技能%value%次" },
            { "Eat %value% small monsters","吃%value%小怪物" },
            { "Walk on black ground for %value% sec","在黑地上行走%value%秒" },
            { "Recover %value% HP","恢复%value%生命" },
            { "Die from %value%","死于%value%" },
            { "Suffer %value% damage","遭受%value%的伤害" },
            { "Complete quest","完成任务" },
            { "Walk the distance of %value% miles","行走%value%英里" }
        };
    }

    /// <summary>
    /// Progress of one dealt task: Value counts toward MaxValue, and isCompleted stays set once the
    /// target is reached. For Task8, MaxValue holds an eDeathFrom number.
    /// </summary>
    [Serializable]
    public class ActualTask
    {
        public RoundTasksManager.eTask TaskID;
        public int Value;
        public bool isCompleted;
        public int MaxValue = 1;

        public ActualTask(RoundTasksManager.eTask task, int MaxValue)
        {
            this.TaskID = task;
            this.MaxValue = MaxValue;
            isCompleted = false;
        }
    }
}
