/*
 * Tracks the buff rocks and worm traps a detection handler reports, adding each once and removing
 * it when reported gone. A worm trap first seen within 7 units gets a single 10% roll; on a hit
 * the bot is switched to the standard physics control system and steered toward the worm. The trap
 * is listed whatever the roll, so the roll repeats only after the trap leaves and is detected
 * again.
 */
using System;
using System.Collections.Generic;

namespace SporeAI
{
    public class DetectedTrapInArea
    {
        /// <summary>
        /// рок лечения в зоне действия
        /// </summary>
        internal List<TrapBuffRock> BuffRockInArea = new List<TrapBuffRock>();
        /// <summary>
        /// трап : Червь в зоне действия
        /// </summary>
        internal List<TrapWorm> DeathTrapInArea = new List<TrapWorm>();

        private DetectionAreaHandler _detectionHandler;

        public DetectedTrapInArea(DetectionAreaHandler handler)
        {
            _detectionHandler = handler;
        }

        /// <summary>
        /// Вызывается когда трап обнаружен в зоне действия
        /// </summary>
        public void OnTrapWasDetectedInArea(DetectedObject detectedObject)
        {
            ITrap trap = detectedObject.gameObject.GetComponent<ITrap>();
            if (trap != null)
            {
                if (trap is TrapBuffRock)
                {
                    TrapBuffRock trapBuffRock = (TrapBuffRock) trap;
                    // Buff rocks are listed at any reported distance.
                    if (!Helper.ListHelp.IsHasElementInList(BuffRockInArea, trapBuffRock))
                        BuffRockInArea.Add(trapBuffRock);
                }

                if (trap is TrapWorm && detectedObject.distance <= DeathTrapDetectionDistance)
                {
                    TrapWorm trapWorm = (TrapWorm) trap;
                    if (!Helper.ListHelp.IsHasElementInList(DeathTrapInArea, trapWorm))
                    {
                        float randHitDeath = UnityEngine.Random.Range(0f, 1f);
                        // A float from 0 to 1 above 0.9 hits, about a 10% chance.
                        if (randHitDeath > 1f - ChanceHitInDeathTrap)
                        {
                            // Aims at the worm's ground position with height fixed at 0.1.
                            UnityEngine.Vector3 wormPos = new UnityEngine.Vector3(trapWorm.gameObject.transform.position.x, 0.1f, trapWorm.gameObject.transform.position.z);
                            CatchedInAWorm(wormPos);
                        }
                        DeathTrapInArea.Add(trapWorm);
                    }
                }
            }
        }

        /// <summary>
        /// Вызывается когда трап покидает зону действия
        /// </summary>
        public void OnTrapLeftArea(DetectedObject detectedObject)
        {
            ITrap trap = detectedObject.gameObject.GetComponent<ITrap>();
            if (trap != null)
            {
                if (trap is TrapBuffRock)
                {
                    TrapBuffRock trapBuffRock = (TrapBuffRock) trap;
                    BuffRockInArea.Remove(trapBuffRock);
                }

                if (trap is TrapWorm)
                {
                    TrapWorm trapWorm = (TrapWorm) trap;
                    DeathTrapInArea.Remove(trapWorm);
                }
            }
        }

        private static float ChanceHitInDeathTrap = 0.1f;
        private static float DeathTrapDetectionDistance = 7; 

        void CatchedInAWorm(UnityEngine.Vector3 wormPos)
        {
            // Switches control first so the direction goes to the physics mover that now drives
            // the bot.
            Delegates.ChangeBotControllSystem(_detectionHandler.Handler.Controller, ControlSystem.StandartPhysics);
            _detectionHandler.Handler.StandartPhysicsMoveHandler.SetDirection(
                Helper.GenerateDirectionFromPosition(_detectionHandler.Handler.Controller.GetTransform().position, wormPos));
        }

    }
}
