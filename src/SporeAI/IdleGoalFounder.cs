/*
 * Static nearest-target searches used by the idle behaviour to pick goals. Each search walks its
 * candidate list and keeps an entry only when it is strictly closer than the best so far, so of
 * two equally distant entries the earlier one wins. A list that is empty or has every entry
 * filtered out yields null. The food and rock searches skip inactive GameObjects and use an
 * unbounded starting distance, while the walking-food search has a fixed cap.
 */
using System.Collections.Generic;
using SporeAI;
using UnityEngine;
using WalkingFood;

namespace SporeAI
{

    public class IdleGoalFounder
    {
        /// <summary>
        /// Reads the bot's own walking-food tracker, so only walking food currently in its
        /// detection area is considered.
        /// </summary>
        public static WalkingFood.WalkingFood FindNearestWalkingFood(ISporeAIController controller, Handler handler)
        {
            if (controller is Monster)
            {
                WalkingFood.WalkingFood goalWalkingFood = null;
                // Walking food 999 units or more away is never chosen.
                float farDistance = 999;
                foreach (var walkingFood in handler.DetectionAreaHandler.DetectedWalkingFoodInArea.WalkingFoodInArea)
                {
                    float length = Vector3.Distance(controller.GetTransform().position, walkingFood.GetTransform().position);
                    if (length < farDistance)
                    {
                        goalWalkingFood = walkingFood;
                        farDistance = length;
                    }
                }
                return goalWalkingFood;
            }
            return null;
        } 

        public static Food FindNearestFood(Vector3 actualPos, List<Food> foodList)
        {
            Food goalRandomFood = null;
            if (foodList.Count > 0)
            {
                // Starting at infinity means the first eligible entry is always taken, however far
                // away it is.
                float farDistance = float.PositiveInfinity;
                foreach (var food in foodList)
                {
                    if (!food.gameObject.activeSelf)
                    {
                        continue;
                    }

                    // Cemetery food is left to FindNearestCemeteryFood, which applies the opposite
                    // filter, so the two searches never return the same item.
                    if (food.FoodType == FoodManager.fType.Cemetery)
                    {
                        continue;
                    }

                    var foodPos = food.GetPosition();
                    float length = Vector3.Distance(foodPos, actualPos);
                    if (length < farDistance)
                    {
                        goalRandomFood = food;
                        farDistance = length;
                    }
                }
            }

            return goalRandomFood;
        }

        /// <summary>
        /// Unlike the other searches, this one covers all of FoodManager's standard food, not just
        /// the detection area, which makes it the idle behaviour's fallback.
        /// </summary>
        public static Food FindLeastSomeFood(Vector3 actualPosition)
        {
            Food goalRandomFood = null;
            float farDistance = float.PositiveInfinity;
            foreach (var food in FoodManager.Link.GetStandartFood())
            {
                if (!food.gameObject.activeSelf)
                {
                    continue;
                }

                // Each element is checked for a Food component and skipped without one, so the
                // result is always a Food or null.
                var foodComponent = food.GetComponent<Food>();
                if(foodComponent == null)
                {
                    continue;
                }

                var foodPos = foodComponent.GetPosition();
                float length = Vector3.Distance(foodPos, actualPosition);
                if (length < farDistance)
                {
                    goalRandomFood = foodComponent;
                    farDistance = length;
                }
            }

            return goalRandomFood;
        }

        public static Food FindNearestCemeteryFood(Vector3 actualPosition, List<Food> foodList)
        {
            Food goalRandomFood = null;
            if (foodList.Count > 0)
            {
                float farDistance = float.PositiveInfinity;
                foreach (var food in foodList)
                {
                    if (!food.gameObject.activeSelf)
                    {
                        continue;
                    }

                    if (food.FoodType != FoodManager.fType.Cemetery)
                    {
                        continue;
                    } 

                    var foodPos = food.GetPosition();
                    float length = Vector3.Distance(foodPos, actualPosition);
                    if (length < farDistance)
                    {
                        goalRandomFood = food;
                        farDistance = length;
                    }
                }
            }

            return goalRandomFood;
        }

        public static TrapBuffRock FindNearestBuffRock(Vector3 actualPosition,
            List<TrapBuffRock> buffRockList)
        {
            TrapBuffRock goalBuffRock = null;
            if (buffRockList.Count > 0)
            {
                float farDistance = float.PositiveInfinity;
                foreach (var buffRock in buffRockList)
                {
                    if ( !buffRock.gameObject.activeSelf)
                    {
                        continue;
                    }

                    // A rock needs both an active GameObject and its own isActive flag set to be
                    // chosen.
                    if (!buffRock.isActive)
                    {
                        continue;
                    }

                    var rockPos = buffRock.GetPosition();
                    float length = Vector3.Distance(rockPos, actualPosition);
                    if (length < farDistance)
                    {
                        goalBuffRock = buffRock;
                        farDistance = length;
                    }
                }
            }

            return goalBuffRock;
        }
    }
}
