/*
 * Moves a bot toward goals while its behaviour is Idle. Update picks a goal when none is held and
 * steers toward it through Handler.Move. FindNewGoal takes the nearest of three candidates from
 * the detection area (plain food, an active buff rock and, after a cemetery visit, cemetery food).
 * It falls back to the nearest standard food from FoodManager and may switch the bot to Attack
 * when walking food is close enough. A goal is dropped only by ResetGoal or replaced when a
 * goal-destroyed event names it.
 */
using System.Collections.Generic;
using System.Linq;
using SporeAI;
using UnityEngine;

namespace SporeAI
{
    public class IdleBehaviourHandler
    {
        private Handler _handler;
        private ISporeAIController _controller;

        private IGoalObject _actualGoal;
        /// <summary>
        /// Set only by behaviour-change events and cleared when this bot dies; Update does nothing
        /// while it is false.
        /// </summary>
        public bool IsIdleBehaviour;

        public IdleBehaviourHandler(Handler handler)
        {
            _handler = handler;
            _controller = _handler.Controller;
        }

        public void Update()
        {
            if (!_controller.IsCanMove())
                return;

            if (!IsIdleBehaviour)
                return;

            // A null goal is searched for again every frame, so a bot with nothing to seek keeps
            // retrying.
            if (_actualGoal == null)
            {
                FindNewGoal();
            }

            if (_actualGoal != null)
            {
                _handler.Move(_actualGoal.GetPosition());
            }

        }

        private void ActiveIdleBehaviour(bool status)
        {
            IsIdleBehaviour = status;
        }

        private void FindNewGoal()
        {
            List<IGoalObject> priorityGoalList = new List<IGoalObject>();

            IGoalObject nearestFood;

            nearestFood = IdleGoalFounder.FindNearestFood(_controller.GetTransform().position, _handler.DetectionAreaHandler.DetectedFoodInArea.FoodInArea);
            if (nearestFood != null)
            {
                priorityGoalList.Add(nearestFood);
            }

            var buffRock = IdleGoalFounder.FindNearestBuffRock(_controller.GetTransform().position,
                _handler.DetectionAreaHandler.DetectedTrapInArea.BuffRockInArea);
            if (buffRock != null)
            {
                priorityGoalList.Add(buffRock);
            }

            if (_controller.IsBotVisitOnCemetery())
            {
                var cemeteryFood = IdleGoalFounder.FindNearestCemeteryFood(_controller.GetTransform().position,
                    _handler.DetectionAreaHandler.DetectedFoodInArea.FoodInArea);

                if (cemeteryFood != null)
                {
                    priorityGoalList.Add(cemeteryFood);
                }
            }

            // Stays 9999 when no candidate is found, which decides the fallback and the
            // walking-food test below.
            float farDistance = 9999f;

            if (priorityGoalList.Count > 0)
            {
                // Starts from the first candidate and keeps the strictly nearer ones: candidates
                // at 5, 3 and 8 units give the one at 3.
                _actualGoal = priorityGoalList[0];
                foreach (var _goal in priorityGoalList)
                {
                    var length = Vector3.Distance(_goal.GetPosition(), _controller.GetTransform().position);
                    if (length < farDistance)
                    {
                        _actualGoal = _goal;
                        farDistance = length;
                    }
                }
            }

            //Если собранешки не было то есть больше не появится или если она дальше чем зона детекта врагов
            //из за которой стоит избегать, то найти другую, допустим жрачку примитив
            if (priorityGoalList.Count < 1 || farDistance > FindObjectsInArea.maximumDetectionZone)
            {
                // farDistance is not updated with the fallback food's distance, so the
                // walking-food test still compares against the best candidate's distance, or 9999
                // when there were none.
                _actualGoal = IdleGoalFounder.FindLeastSomeFood(_controller.GetTransform().position);
            }

            // Returns null for controllers that are not Monster, so only monsters turn to walking
            // food.
            var nearestWalkingFood = IdleGoalFounder.FindNearestWalkingFood(_controller, _handler);
            if (nearestWalkingFood != null)
            {
                var length = Vector3.Distance(nearestWalkingFood.GetPosition(),_controller.GetTransform().position);
                // Example: best candidate at 6 units and walking food at 4 gives Attack; with no
                // candidates any walking food under 9999 units qualifies.
                if (length <= farDistance)
                {
                    // This event makes this handler leave idle mode and makes FollowHandler pursue
                    // the walking food, while _actualGoal keeps its value.
                    Delegates.ChangeBotBehaviour(_controller, Handler.BehaviourType.Attack, nearestWalkingFood);
                }
            }
        }

        /// <summary>
        /// A null forSpecificBot applies the event to every bot; otherwise only the named bot
        /// reacts.
        /// </summary>
        public void OnGoalWasDestroyed(IGoalObject goal, ISporeAIController forSpecificBot = null)
        {
            if (forSpecificBot != null && !_controller.Equals(forSpecificBot))
            {
                return;
            }
            if (_actualGoal != null && _actualGoal.Equals(goal))
            {
                // FindNewGoal always reassigns the goal, possibly to null, so a destroyed goal is
                // never kept.
                FindNewGoal();
            }
        }

        private void OnEnemyDeath(Monster monster, IDamageReason killer)
        {
            // Reacts only to the death of this bot's own GameObject.
            if (!ReferenceEquals(monster.gameObject, _controller.GetTransform().gameObject))
            {
                return;
            }
            IsIdleBehaviour = false;
        }

        public void OnEnable()
        {
            Delegates.OnGoalWasDestroyed += OnGoalWasDestroyed;
            DelegatesManager.OnMonsterDeath += OnEnemyDeath;
            Delegates.ChangeBotBehaviour += OnBotChangeBehaviour;
        }

        public void OnDisable()
        {
            Delegates.OnGoalWasDestroyed -= OnGoalWasDestroyed;
            DelegatesManager.OnMonsterDeath -= OnEnemyDeath;
            Delegates.ChangeBotBehaviour -= OnBotChangeBehaviour;
        }

        private void OnBotChangeBehaviour(ISporeAIController enemy, Handler.BehaviourType type, IBehaviourObject behObj = null)
        {
            if(!enemy.Equals(_controller))
            {
                return;
            }

            if(type == Handler.BehaviourType.Idle)
            {
                ActiveIdleBehaviour(true);
            }
            else
            {
                ActiveIdleBehaviour(false);
            }
        }

        /// <summary>
        /// The next Update in idle mode searches again.
        /// </summary>
        public void ResetGoal()
        {
            _actualGoal = null;
        }
    }
}
