/*
 * Unity component that assembles one bot's AI from the bot's ISporeAIController and optional
 * NavMeshAgent. Awake builds the follow, run-away, detection, idle and physics-move handlers;
 * Update ticks all but the detection handler every frame; OnEnable and OnDisable subscribe and
 * unsubscribe them from the global delegates. Move is the steering call the follow, idle and
 * run-away handlers share: it drives the NavMeshAgent when it exists and is enabled, otherwise it
 * hands a direction to StandartPhysicsMoveHandler. A control-system event for this bot switches
 * the agent on or off.
 */
using SporeAI;
using StandartPhysics;
using UnityEngine;
using UnityEngine.AI;

namespace SporeAI
{
    [RequireComponent(typeof(FindObjectsInArea))]
    public class Handler : MonoBehaviour
    {
        public enum BehaviourType
        {
            Idle,
            Attack,
            RunAway,
        }

        public ISporeAIController Controller;

        public NavMeshAgent Agent;

        internal IdleBehaviourHandler IdleBehaviourHandler;
        internal DetectionAreaHandler DetectionAreaHandler;
        internal FollowHandler FollowHandler;
        internal StandartPhysicsMoveHandler StandartPhysicsMoveHandler;
        internal RunAwayHandler RunAwayHandler;

        private void Awake()
        {
            // Controller must be fetched before the handlers are built, because FollowHandler and
            // IdleBehaviourHandler cache it in their constructors; Unity runs Awake before
            // OnEnable, so the handlers exist when they subscribe.
            Controller = gameObject.GetComponent<ISporeAIController>();
            Agent = gameObject.GetComponent<NavMeshAgent>();

            FollowHandler = new FollowHandler(this);
            RunAwayHandler = new RunAwayHandler(this);
            DetectionAreaHandler = new DetectionAreaHandler(this);
            IdleBehaviourHandler = new IdleBehaviourHandler(this);
            StandartPhysicsMoveHandler = new StandartPhysicsMoveHandler(this);
        }

        private void Update()
        {
            FollowHandler.Update();
            RunAwayHandler.Update();
            IdleBehaviourHandler.Update();
            StandartPhysicsMoveHandler.Update();
        }

        private void OnEnable()
        {
            FollowHandler.OnEnable();
            IdleBehaviourHandler.OnEnable();
            StandartPhysicsMoveHandler.OnEnable();
            RunAwayHandler.OnEnable();
            Delegates.ChangeBotControllSystem += OnBotChangeControllSystem;
        }

        private void OnDisable()
        {
            FollowHandler.OnDisable();
            IdleBehaviourHandler.OnDisable();
            StandartPhysicsMoveHandler.OnDisable();
            RunAwayHandler.OnDisable();
            Delegates.ChangeBotControllSystem -= OnBotChangeControllSystem;
        }

        /// <summary>
        /// Scales the bot's actual speed down for the agent: an actual speed of 10 gives an agent
        /// speed of 4.
        /// </summary>
        private static float SpeedSyncCoef = 0.4f;

        public void Move(Vector3 position)
        {
            // A bot that cannot move ignores every steering request, whichever handler made it.
            if (!Controller.IsCanMove())
                return;

            if (Agent != null && Agent.enabled)
            {
                Agent.speed = Controller.GetActualSpeed() * SpeedSyncCoef;
                Agent.SetDestination(position);

                // The animation speed is the actual speed relative to the basic speed, for example
                // 10 over a basic speed of 5 gives 2.
                Controller.GetMotionSystem().MoveAnimationStatus(new MoveAnimationParams(Controller.GetAnimationController(), Controller.GetActualSpeed() / RemoteSettingsMonster.Link.GetBasicSpeed()));
            }
            else
            {
                // Only the direction is stored here; StandartPhysicsMoveHandler.Update applies it
                // on later frames, and only while that handler is active.
                StandartPhysicsMoveHandler.SetDirection(Helper.GenerateDirectionFromPosition(Controller.GetTransform().position,
                    position));
            }
        }

        public void SetActiveNavMeshSystem(bool active)
        {
            if (Agent == null)
            {
                return;
            }
            if (active)
            {
                Agent.enabled = true;
            }
            else
            {
                Agent.enabled = false;
            }
        }

        public void OnBotChangeControllSystem(ISporeAIController controller, int CSystem)
        {
            if (!Controller.Equals(controller))
            {
                return;
            }

            // Any code other than StandartPhysics, including NavMeshAgent, re-enables the agent.
            if (CSystem == ControlSystem.StandartPhysics)
            {
                SetActiveNavMeshSystem(false);
            }
            else
            {
                SetActiveNavMeshSystem(true);
            }
        }
    }
}
