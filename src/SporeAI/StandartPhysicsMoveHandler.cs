/*
 * Moves a bot by physics when its control system is StandartPhysics. Handler.Move stores a
 * direction through SetDirection, and Update passes it to the controller's Move every frame while
 * this handler is active and the bot can move. A control-system event for this bot switches the
 * active flag and sets the Rigidbody constraints to match.
 */
using System;
using SporeAI;
using UnityEngine;

namespace SporeAI
{
    public class StandartPhysicsMoveHandler
    {
        private Handler _handler;
        private Vector3 direction;
        /// <summary>
        /// Starts inactive, so nothing moves by physics until a StandartPhysics event arrives.
        /// </summary>
        private bool IsActive = false;
        public StandartPhysicsMoveHandler(Handler handler)
        {
            _handler = handler;
        }

        public void Update()
        {
            if(!IsActive)
            {
                return;
            }
            if(!_handler.Controller.IsCanMove())
            {
                return;
            }

            // The last direction is applied every frame until SetDirection replaces it, even when
            // Move is no longer called.
            _handler.Controller.Move(direction);
        }

        public void OnBotChangedControllSystem(ISporeAIController enemy, int CSystem)
        {
            if (!_handler.Controller.Equals(enemy))
            { 
                return;
            }

            if (CSystem == ControlSystem.StandartPhysics)
            {
                IsActive = true;
                // Leaves position and yaw free so forces can move and turn the body while it stays
                // upright.
                _handler.Controller.GetRigidbody().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }
            else
            {
                IsActive = false;
                // Freezes position and all rotation so physics cannot move the body while the
                // NavMeshAgent steers it.
                _handler.Controller.GetRigidbody().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            }
        }

        public void SetDirection(Vector3 direction)
        {
            this.direction = direction;
        }

        public void OnEnable()
        {
            Delegates.ChangeBotControllSystem += OnBotChangedControllSystem;
        }

        public void OnDisable()
        {
            Delegates.ChangeBotControllSystem -= OnBotChangedControllSystem;
        }
    }
}
