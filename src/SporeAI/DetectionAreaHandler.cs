/*
 * Sorts each scan of detected objects into per-category trackers and infers departures by
 * comparing each scan with the previous one. ReceiveDetectedObjects dispatches every active object
 * by tag (Enemy or Player, Food, Slider, LevelBorder) and by TrapsManager's trap checks, and
 * remembers it in AllReceivedObjects. UpdateAllReceivedObjectList then reports every remembered
 * object missing from the new scan to OnObjectLeftZone, which calls the matching leave handlers.
 * The checks are independent ifs, so one object can reach a tag tracker and the trap tracker in
 * the same pass. DetectionOtherObjectsInArea turns nearby level borders into a run-away detour.
 */
using System;
using System.Collections.Generic;
using static Helper;
using SporeAI;
using UnityEngine;

namespace SporeAI
{
    public class DetectionAreaHandler : IDetectionAreaHandler
    {
        public Handler Handler;
        internal DetectedEnemyInArea DetectedEnemyInArea;
        internal DetectedFoodInArea DetectedFoodInArea;
        internal DetectedTrapInArea DetectedTrapInArea;
        internal DetectionOtherObjectsInArea DetectedOtherObjectsInArea;
        internal DetectedWalkingFoodInArea DetectedWalkingFoodInArea;

        /// <summary>
        /// Objects seen in earlier scans; the difference between this list and the latest scan is
        /// what counts as having left.
        /// </summary>
        private List<DetectedObject> AllReceivedObjects = new List<DetectedObject>();

        public DetectionAreaHandler(Handler handler)
        {
            Handler = handler;
            DetectedEnemyInArea = new DetectedEnemyInArea(this);
            DetectedWalkingFoodInArea = new DetectedWalkingFoodInArea(this);
            DetectedFoodInArea = new DetectedFoodInArea(this);
            DetectedTrapInArea = new DetectedTrapInArea(this);
            DetectedOtherObjectsInArea = new DetectionOtherObjectsInArea(this);
        }


        public void ReceiveDetectedObjects(List<DetectedObject> detectedObjects)
        {
            if (detectedObjects.Count > 0)
            {
                foreach (var obj in detectedObjects)
                {
                    // Inactive objects are neither dispatched nor remembered, but an already
                    // remembered object that is still in the scan is not reported as leaving,
                    // because the leave check compares against the unfiltered scan.
                    if (!obj.gameObject.activeSelf)
                        continue;

                    var tag = obj.gameObject.tag;

                    if (tag == "Enemy" || tag == "Player")
                    {
                        DetectedEnemyInArea.OnEnemyWasDetectedInArea(obj);
                    }

                    if (tag == "Food")
                    {
                        DetectedFoodInArea.OnFoodWasDetectedInArea(obj);
                    }

                    if (tag == "Slider")
                    {
                        DetectedWalkingFoodInArea.OnWalkingFoodWasDetectedInArea(obj);
                    }

                    if (tag == "LevelBorder")
                    {
                        DetectedOtherObjectsInArea.OnLevelBorderWasDetectedInArea(obj);
                    }


                    // Trap detection goes by TrapsManager's checks on the GameObject rather than
                    // by tag, so every trap kind reaches the same tracker.
                    if (TrapsManager.Link.IsDebuffDamage(obj.gameObject) ||
                        TrapsManager.Link.IsMonsterHeal(obj.gameObject) ||
                        TrapsManager.Link.IsBuffRock(obj.gameObject) ||
                        TrapsManager.Link.IsDeathTrap(obj.gameObject))
                    {
                        DetectedTrapInArea.OnTrapWasDetectedInArea(obj);
                    }

                    // Adds the object only if it is not already remembered, so each object appears
                    // in AllReceivedObjects once.
                    if (!ListHelp.IsHasElementInList(AllReceivedObjects, obj))
                    {
                        AllReceivedObjects.Add(obj);
                    }
                }
            }

            // Runs even on an empty scan, so everything remembered then counts as having left.
            UpdateAllReceivedObjectList(detectedObjects);
        }

        public void OnObjectLeftZone(DetectedObject detectedObject)
        {
            // A destroyed GameObject compares equal to null in Unity, so no leave handler runs for
            // it; the caller still drops it from the remembered list.
            if (detectedObject.gameObject == null)
                return;

            var tag = detectedObject.gameObject.tag;

            if (tag == "Enemy" || tag == "Player")
            {
                // The enemy tracker receives no object here and rechecks its zones on its own.
                DetectedEnemyInArea.CheckIsEnemyLeftOneOfTheZone();
            }

            if (tag == "Food")
            {
                DetectedFoodInArea.OnFoodLeftArea(detectedObject);
            }

            if (tag == "Slider")
            {
                DetectedWalkingFoodInArea.OnWalkingFoodLeftArea(detectedObject);
            }

            if (tag == "LevelBorder")
            {
                DetectedOtherObjectsInArea.OnLevelBorderLeftArea(detectedObject);
            }

            if (TrapsManager.Link.IsDebuffDamage(detectedObject.gameObject) ||
                TrapsManager.Link.IsMonsterHeal(detectedObject.gameObject) ||
                TrapsManager.Link.IsBuffRock(detectedObject.gameObject) || TrapsManager.Link.IsDeathTrap(detectedObject.gameObject))
            {
                DetectedTrapInArea.OnTrapLeftArea(detectedObject);
            }
        }

        public void UpdateAllReceivedObjectList(List<DetectedObject> detectedObjects)
        {
            if (AllReceivedObjects.Count > 0)
            {
                // Iterates over a copy because entries are removed inside the loop, and removing
                // from a List during its own foreach throws. Example: remembered {A, B}, new scan
                // {B}: A goes to OnObjectLeftZone and is removed, B stays.
                foreach (var detectedInGeneral in AllReceivedObjects.ToArray())
                {
                    bool isStillInZone = false;
                    foreach (var detectedInZone in detectedObjects)
                    {
                        if (detectedInGeneral.Equals(detectedInZone))
                        {
                            isStillInZone = true;
                        }
                    }

                    if (!isStillInZone)
                    {
                        OnObjectLeftZone(detectedInGeneral);
                        AllReceivedObjects.Remove(detectedInGeneral);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tracks level borders near the bot and asks the run-away handler to turn away when one is
    /// close.
    /// </summary>
    public class DetectionOtherObjectsInArea
    {
        private DetectionAreaHandler _detectionHandler;

        internal List<GameObject> LevelBorderInArea = new List<GameObject>();

        /// <summary>
        /// Borders detected farther away than 9 units are ignored for that scan.
        /// </summary>
        private static float LevelBorderDetectDist = 9f;

        public DetectionOtherObjectsInArea(DetectionAreaHandler handler)
        {
            _detectionHandler = handler;
        }

        public void OnLevelBorderWasDetectedInArea(DetectedObject detectedObject)
        {
            // Measured from the bot's transform to the border object's position on every scan that
            // includes the border, so approaching a border eventually crosses the threshold.
            var distance = Vector3.Distance(_detectionHandler.Handler.Controller.GetTransform().position,
                detectedObject.gameObject.transform.position);
            if (distance <= LevelBorderDetectDist)
            {
                // Repeated calls do nothing while a detour is already running in RunAwayHandler.
                _detectionHandler.Handler.RunAwayHandler.OnLevelBorderWasDetected();
            }
        }

        public void OnLevelBorderLeftArea(DetectedObject detectedObject)
        {
            LevelBorderInArea.Remove(detectedObject.gameObject);
        }
    }
}
