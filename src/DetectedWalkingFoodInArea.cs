/*
 * Keeps the set of walking food currently inside one bot's detection area, fed by the detection
 * handler's enter and leave callbacks for objects tagged Slider. Each object is added once and
 * removed when it leaves. If the leaving object is the one the bot's FollowHandler is pursuing,
 * the walking-food-left-follow-zone event is raised for the bot's controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SporeAI;
using UnityEngine;
using WalkingFood;

public class DetectedWalkingFoodInArea
{
    private Handler _handler;

    /// <summary>
    /// Holds no duplicates because of the Contains check on entry;
    /// IdleGoalFounder.FindNearestWalkingFood reads it to pick an attack target.
    /// </summary>
    internal List<WalkingFood.WalkingFood> WalkingFoodInArea = new List<WalkingFood.WalkingFood>();

    public DetectedWalkingFoodInArea(DetectionAreaHandler handler)
    {
        _handler = handler.Handler;
    }

    public void OnWalkingFoodWasDetectedInArea(DetectedObject detectedObject)
    {
        // Detected objects without a WalkingFood component are ignored, both here and on leave.
        var detectedWalkingFood = detectedObject.gameObject.GetComponent<WalkingFood.WalkingFood>();
        if(detectedWalkingFood != null)
        {
            if(!WalkingFoodInArea.Contains(detectedWalkingFood))
            {
                WalkingFoodInArea.Add(detectedWalkingFood);
            }

        }
    }

    public void OnWalkingFoodLeftArea(DetectedObject detectedObject)
    {
        var detectedWalkingFood = detectedObject.gameObject.GetComponent<WalkingFood.WalkingFood>();
        if (detectedWalkingFood != null)
        {
            WalkingFoodInArea.Remove(detectedWalkingFood);
            //проверка была ли след за этим, если да то остановка
            if(_handler.FollowHandler.IsAlreadyFollow(detectedWalkingFood))
            {
                // Raised only for the target being pursued, so walking food leaving the area while
                // another object is followed changes nothing.
                Delegates.Behaviour_OnWalkingFoodLeftFollowZone(_handler.Controller);
            }
        }
    }
}
