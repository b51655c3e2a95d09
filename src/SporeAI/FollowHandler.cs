/*
 * Holds the single object a bot is pursuing and steers the bot toward it every frame through
 * Handler.Move. The target changes only through SetPursuedObject, which three global events drive:
 * a behaviour change to Attack sets it, any other behaviour clears it, and the target's death or a
 * left-follow-zone event for this bot clears it and raises a follow-up behaviour event. OnEnable
 * and OnDisable must be called in pairs so the static delegates stop calling a disabled handler.
 */
using System;
using SporeAI;
using UnityEngine;

namespace SporeAI
{
    public class FollowHandler
    {
        private Handler _handler;
        private ISporeAIController _controller;

        private IBehaviourObject _pursuedObject;
        public FollowHandler(Handler handler)
        {
            _handler = handler;
            // The controller is cached at construction, so Handler.Awake must assign
            // Handler.Controller before building this handler, as it does.
            _controller = _handler.Controller;
        }

        /// <summary>
        /// True only when a target is set and equals the given object; with no target the result is
        /// false for any argument.
        /// </summary>
        public bool IsAlreadyFollow(IBehaviourObject gObj)
        {
            if(_pursuedObject == null)
            {
                return false;
            }
            else if(_pursuedObject.Equals(gObj))
            {
                return true;
            }

            return false;
        }

        public bool IsAlreadyFollow()
        {
            if (_pursuedObject != null)
            {
                return true;
            }

            return false;
        }

        private void SetPursuedObject(IBehaviourObject obj)
        {
            // Re-setting the same target, or clearing no target, is a no-op, so the change event
            // fires only on a real change.
            if (IsAlreadyFollow(obj) || (obj == null && _pursuedObject == null))
            {
                return;
            }

            _pursuedObject = obj;
            if(obj == null)
            {
                _controller.GetAnimationController().Move(1f, false);
            }
            // Fires both for a new target and for clearing, with null meaning the bot stopped
            // pursuing.
            Delegates.OnEnemyChangePursuedObject(_controller, obj);
        }

        public void Update()
        {
            if (_pursuedObject != null)
            {
                if (!_controller.IsCanMove())
                {
                    return;
                }
                else
                {
                    // The target's position is read again every frame, so a moving target is
                    // tracked without any extra events.
                    _handler.Move(_pursuedObject.GetPosition());
                }
            }
        }

        private void OnEnemyDeath(Monster monster, IDamageReason killer)
        {
            if (_pursuedObject == null)
            {
                return;
            }

            // Compares GameObject identity, so only the death of the pursued monster itself clears
            // the target.
            if (!ReferenceEquals(monster.gameObject, _pursuedObject.GetGameObject()))
            {
                return;
            }
            // The target is cleared before the follow-up event is raised, so IsAlreadyFollow
            // returns false while that event runs.
            SetPursuedObject(null);
            Delegates.Behaviour_OnEnemyDeath(_controller);
        }

        private void OnEnemyLeftFollowZone(ISporeAIController delegateOwner, Monster whoLeft)
        {
            if (!_controller.Equals(delegateOwner))
            {
                return;
            }

            if (IsAlreadyFollow(whoLeft))
            {
                SetPursuedObject(null);
                Delegates.Behaviour_OnEnemyLeftFollowZone(_controller);
            }
        }

        private void OnEnemyChangeBehaviour(ISporeAIController enemy, Handler.BehaviourType type, IBehaviourObject behObj)
        {
            if(!enemy.Equals(_controller))
            {
                return;
            }
            if(type == Handler.BehaviourType.Attack)
            {
                // An Attack event that carries a null object clears the target, just as any other
                // behaviour type does.
                SetPursuedObject(behObj);
            }
            else
            {
                SetPursuedObject(null);
            }
        }

        public void OnEnable()
        {
            Delegates.OnMonsterLeftFollowZone += OnEnemyLeftFollowZone;
            DelegatesManager.OnMonsterDeath += OnEnemyDeath;
            Delegates.ChangeBotBehaviour += OnEnemyChangeBehaviour;
        }

        public void OnDisable()
        {
            Delegates.OnMonsterLeftFollowZone -= OnEnemyLeftFollowZone;
            DelegatesManager.OnMonsterDeath -= OnEnemyDeath;
            Delegates.ChangeBotBehaviour -= OnEnemyChangeBehaviour;
        }
    }
}
