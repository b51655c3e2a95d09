/*
 * Steers a bot away from one object while its behaviour is RunAway. Each Update aims 10 units
 * directly away from the threat, or, for 3 seconds after a level border is reported, 10 units
 * toward a turned detour point, and then calls Handler.Move. Update and OnLevelBorderWasDetected
 * share the timer, the last destination and the detour point. Setting a new threat resets the
 * timer, so any running detour ends.
 */
using System;
using SporeAI;
using UnityEngine;

namespace SporeAI
{
    public class RunAwayHandler
    {
        private Handler _handler;
        /// <summary>
        /// Cleared by any behaviour change other than RunAway, while the threat reference itself is
        /// kept.
        /// </summary>
        private bool _IsRunAway;

        private IBehaviourObject _ObjectFromRunAway;

        private const float TimeForMoveToChangedDirection = 3f;

        private Vector3 _destination;
        private Vector3 _newDestination;
        /// <summary>
        /// Zero or below means no detour is running; a positive value is the time left in the
        /// detour.
        /// </summary>
        private float _MoveToChangedDirectionTimer = -1f;

        public RunAwayHandler(Handler handler)
        {
            _handler = handler;
        }

        public void Update()
        {
            if(!_IsRunAway)
            {
                return;
            }

            if(_ObjectFromRunAway == null)
            {
                return;
            }

            if(_MoveToChangedDirectionTimer <= 0)
            {
                _destination =
                _handler.Controller.GetTransform().position + Helper.GenerateDirectionFromPosition(_handler.Controller.GetTransform().position, _ObjectFromRunAway.GetPosition()) * 10 * (-1f);
                // Height is flattened to 0 only in the flee branch; the detour branch keeps the
                // height it computes.
                _destination.y = 0;
            }
            else
            {
                _destination = _handler.Controller.GetTransform().position + Helper.GenerateDirectionFromPosition(_handler.Controller.GetTransform().position, _newDestination) * 10;
                // Counts down by frame time, so after about 3 seconds Update returns to fleeing
                // straight away.
                _MoveToChangedDirectionTimer -= Time.deltaTime;
            }

            _handler.Move(_destination);
        }

        /// <summary>
        /// A null object leaves _IsRunAway true but makes Update return early, so the bot does not
        /// move from this handler.
        /// </summary>
        public void SetRunAwayFromObject(IBehaviourObject obj)
        {
            _ObjectFromRunAway = obj;
            _IsRunAway = true;
            _MoveToChangedDirectionTimer = -1f;
        }

        private void OnChangedBotBehaviour(ISporeAIController delegateOwner, Handler.BehaviourType type,
            IBehaviourObject behObject = null)
        {
            if (!delegateOwner.Equals(_handler.Controller))
            {
                return;
            }

            if (type == Handler.BehaviourType.RunAway)
            {
                SetRunAwayFromObject(behObject);
            }
            else
            {
                _IsRunAway = false;
            }
        }

        public void OnLevelBorderWasDetected()
        {
            // Ignored while a detour is running, so a border seen on every scan does not keep
            // turning the bot.
            if (_MoveToChangedDirectionTimer > 0)
            {
                return;
            }

            // Rotates the way from the bot to its current destination by a random 45 to 89 degrees,
            // since the integer Random.Range excludes 90, on the ground plane (x, z).
            Vector3 position = _handler.Controller.GetTransform().position;
            Vector2 turned = Helper.RotateDirectionVector(new Vector2(_destination.x - position.x, _destination.z - position.z), UnityEngine.Random.Range(45,90));
            // Stored as an absolute point at the bot's height; Update steers toward it from
            // wherever the bot is on each frame.
            _newDestination = position + new Vector3(turned.x, 0f, turned.y);
            _MoveToChangedDirectionTimer = TimeForMoveToChangedDirection;
        }

        private void OnEnemyLeftFollowZone(ISporeAIController delegateOwner, Monster whoLeft)
        {
            if(!_handler.Controller.Equals(delegateOwner))
            {
                return;
            }

            // whoLeft is not compared with the threat, so any left-follow-zone event for this bot
            // stops the flight and raises the follow-up event.
            SetRunAwayFromObject(null);
            Delegates.Behaviour_OnEnemyLeftFollowZone(_handler.Controller);
        }

        public bool IsRunAway()
        {
            return _IsRunAway;
        }

        public void OnEnable()
        {
            Delegates.ChangeBotBehaviour += OnChangedBotBehaviour;
            Delegates.OnMonsterLeftFollowZone += OnEnemyLeftFollowZone;
        }

        public void OnDisable()
        {
            Delegates.ChangeBotBehaviour -= OnChangedBotBehaviour;
            Delegates.OnMonsterLeftFollowZone -= OnEnemyLeftFollowZone;
        }
    }
}
