/*
 * Turns game events into progress on the round tasks that RoundTasksManager has dealt. OnEnable
 * subscribes one handler per DelegatesManager event. Most handlers ignore events about monsters
 * other than the tagged Player found in Start, check that their task is among the current tasks,
 * and add steps through RoundTasksManager.Link. Two tasks are driven from Update instead: time
 * spent on the cemetery, gated by the enter, exit and death handlers, and distance walked, which
 * is accumulated in PlayerPrefs.
 */
using UnityEngine;

namespace Game
{
    public class RoundTasksDelivery : MonoBehaviour
    {
        /// <summary>
        /// Found by tag in Start. Until then it is null, so handlers that compare a non-null
        /// monster against it return without counting.
        /// </summary>
        Player _player;
        /// <summary>
        /// Seconds on the cemetery not yet turned into a Task6 step. The remainder carries over,
        /// also across exits, because nothing resets it.
        /// </summary>
        float timerOnCemetery;
        /// <summary>
        /// Set and cleared by the cemetery enter and exit handlers and also cleared on the player's
        /// death, so Update counts time only between entering and leaving or dying.
        /// </summary>
        bool isPlayerOnCemetery;
        /// <summary>
        /// Last sampled player body position for Task11. The flag beside it is cleared whenever the
        /// game is not in the Game status, so the first frame back resamples instead of counting
        /// the jump.
        /// </summary>
        Vector3 _RamblerOldPosition = Vector3.zero;
        bool _RamblerOldPositionSet = false;

        /// <summary>
        /// Counts one kill for Task1 only when the player is the attacker; the victim is not
        /// checked.
        /// </summary>
        private void Task1(Monster attacker, Monster victim)
        {
            if (attacker != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task1))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task1, 1);
        }

        /// <summary>
        /// Counts one step per eaten food event, whatever the food.
        /// </summary>
        private void Task2(Monster monster, Food food)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task2))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task2, 1);
        }

        private void Task3(Monster monster)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task3))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task3, 1);
        }

        /// <summary>
        /// The ability event carries no monster, so every event counts one step while Task4 is
        /// current.
        /// </summary>
        private void Task4()
        {
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task4))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task4, 1);
        }

        private void Task5(Monster monster, WalkingFood.WalkingFood food)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task5))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task5, 1);
        }

        /// <summary>
        /// Only marks presence; Update turns the elapsed time into Task6 steps.
        /// </summary>
        private void Task6_EnterOnCemetery(Monster monster)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task6))
            {
                return;
            }
            isPlayerOnCemetery = true;
        }

        private void Task6_ExitFromCemetery(Monster monster)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task6))
            {
                return;
            }
            isPlayerOnCemetery = false;
        }

        /// <summary>
        /// Adds the regenerated amount itself, so Task7 progress is measured in health points
        /// rather than in events.
        /// </summary>
        private void Task7(Monster monster, int regenHP)
        {
            if (monster == null)
            {
                return;
            }
            if (monster != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task7))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task7, regenHP);
        }


        /// <summary>
        /// Task8 completes only when the player dies from the specific cause that was drawn as the
        /// task's target.
        /// </summary>
        private void Task8(Monster monster, IDamageReason killer)
        {
            if (monster == null)
            {
                return;
            }

            if (monster != _player)
            {
                return;
            }
            // Cleared before the task check, so a death stops cemetery timing even when Task8 is
            // not a current task.
            isPlayerOnCemetery = false;
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task8))
            {
                return;
            }


            // Task8's MaxValue holds the required death cause as an eDeathFrom number, which
            // GetCountTaskStep returns, and the damager name must match that cause. For example,
            // MaxValue 3 is spiky_ball, so only a death from "Spike Garbage" passes.
            if 
                (
                    (killer.GetDamagerName() == "Worm" && RoundTasksManager.Link.GetCountTaskStep(RoundTasksManager.eTask.Task8) == (int)RoundTasksManager.eDeathFrom.worm ) ||
                    (killer.GetDamagerName() == "Enemy" && RoundTasksManager.Link.GetCountTaskStep(RoundTasksManager.eTask.Task8) == (int)RoundTasksManager.eDeathFrom.enemy ) ||
                    (killer.GetDamagerName() == "Cemetery" && RoundTasksManager.Link.GetCountTaskStep(RoundTasksManager.eTask.Task8) == (int)RoundTasksManager.eDeathFrom.curse) ||
                    (killer.GetDamagerName() == "Spike Garbage" && RoundTasksManager.Link.GetCountTaskStep(RoundTasksManager.eTask.Task8) == (int)RoundTasksManager.eDeathFrom.spiky_ball ) 
                )
            {
                // Adding the full MaxValue reaches the target at once, so one matching death
                // completes the task.
                RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task8, RoundTasksManager.Link.GetCountTaskStep(RoundTasksManager.eTask.Task8));
            }
        }

        /// <summary>
        /// Adds the damage the player took; the attacker is not checked.
        /// </summary>
        private void Task9(Monster victim, Monster attacker, int damage)
        {
            if (victim == null)
            {
                return;
            }
            if (victim != _player)
            {
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task9))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task9, damage);
        }

        /// <summary>
        /// Counts one step for every completed quest while Task10 is current.
        /// </summary>
        private void Task10()
        {
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task10))
            {
                return;
            }
            RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task10, 1);
        }

        void Update()
        {
            if (RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task6) && isPlayerOnCemetery)
            {
                timerOnCemetery += Time.deltaTime;
                // Each full second adds one step and the excess stays in the timer, with at most
                // one step per frame. For example, a 1.3 s frame starting from zero adds one step
                // and leaves 0.3 s.
                if (timerOnCemetery >= 1)
                {
                    RoundTasksManager.Link.AddTaskStep(RoundTasksManager.eTask.Task6, 1);
                    timerOnCemetery -= 1;
                }
            }

            // Distance is sampled every frame while Task11 is current, even after it is completed,
            // because SetTaskStep ignores completed tasks.
            if (RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task11))
            {
                WalkingDistance();
            }

        }

        void WalkingDistance()
        {
            if (GameManager.Link == null)
            {
                _RamblerOldPositionSet = false;
                return;
            }
            if (GameManager.Link.GetGameStatus() != GameManager.eGameStatus.Game)
            {
                _RamblerOldPositionSet = false;
                return;
            }
            if (!RoundTasksManager.Link.IsActualTask(RoundTasksManager.eTask.Task11))
            {
                return;
            }
            // The first tracked frame starts from where the player stands.
            if (!_RamblerOldPositionSet)
            {
                _RamblerOldPosition = _player.bodyTransform.position;
                _RamblerOldPositionSet = true;
            }
            // The running total lives under the TaskTraveledDist key, which GiveTask and
            // ResetRoundProgress delete, so the distance counts from when Task11 was dealt or the
            // round was reset.
            PlayerPrefs.SetFloat("TaskTraveledDist", PlayerPrefs.GetFloat("TaskTraveledDist") + Vector3.Distance(_RamblerOldPosition, _player.bodyTransform.position));
            // Only whole miles count: a total of 2.7 × GameConstants.OneMileInUnits gives 2, which
            // meets Task11's target of 2. SetTaskStep is used rather than AddTaskStep because the
            // stored total already includes earlier frames.
            int milesInUnits = Mathf.FloorToInt(PlayerPrefs.GetFloat("TaskTraveledDist") / GameConstants.OneMileInUnits);
            RoundTasksManager.Link.SetTaskStep(RoundTasksManager.eTask.Task11, milesInUnits);
            // Resampled after measuring so the next frame adds only its own movement.
            _RamblerOldPosition = _player.bodyTransform.position;
        }

        /// <summary>
        /// Each handler added here is removed in OnDisable, so the static events stop calling this
        /// component while it is disabled or destroyed.
        /// </summary>
        void OnEnable()
        {
            DelegatesManager.OnMonsterKillMonster += Task1;
            DelegatesManager.OnMonsterEatFood += Task2;
            DelegatesManager.OnMonsterTakeBuffRock += Task3;
            DelegatesManager.OnPlayerUseAbility += Task4;
            DelegatesManager.OnMonsterEatWalkingFood += Task5;
            DelegatesManager.OnMonsterEnterOnCemetery += Task6_EnterOnCemetery;
            DelegatesManager.OnMonsterExitFromCemetery += Task6_ExitFromCemetery;
            DelegatesManager.OnMonsterRegenerationHP += Task7;
            DelegatesManager.OnMonsterDeath += Task8;
            DelegatesManager.OnMonsterTakeDamage += Task9;
            DelegatesManager.OnPlayerCompletedQuest += Task10;
        }

        void OnDisable()
        {
            DelegatesManager.OnMonsterKillMonster -= Task1;
            DelegatesManager.OnMonsterEatFood -= Task2;
            DelegatesManager.OnMonsterTakeBuffRock -= Task3;
            DelegatesManager.OnPlayerUseAbility -= Task4;
            DelegatesManager.OnMonsterEatWalkingFood -= Task5;
            DelegatesManager.OnMonsterEnterOnCemetery -= Task6_EnterOnCemetery;
            DelegatesManager.OnMonsterExitFromCemetery -= Task6_ExitFromCemetery;
            DelegatesManager.OnMonsterRegenerationHP -= Task7;
            DelegatesManager.OnMonsterDeath -= Task8;
            DelegatesManager.OnMonsterTakeDamage -= Task9;
            DelegatesManager.OnPlayerCompletedQuest -= Task10;
        }

        /// <summary>
        /// Needs an active object tagged Player with a Player component; FindGameObjectWithTag
        /// returns null otherwise, and GetComponent then throws.
        /// </summary>
        void Start()
        {
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }
    }
}
