using System.Collections.Generic;
using UnityEngine;

namespace SporeAI
{
    /// <summary>
    /// Keeps the food currently inside one bot's area; entry does not check for duplicates, so the
    /// same food can be listed twice.
    /// </summary>
    public class DetectedFoodInArea
    {
        internal List<Food> FoodInArea = new List<Food>();

        public DetectedFoodInArea(DetectionAreaHandler handler)
        {}
        
        /// <summary>
        /// Вызывается когда еда обнаружена в зоне действия и добавляет её в список
        /// </summary>
        public void OnFoodWasDetectedInArea(DetectedObject detectedObject)
        {
            Food food = detectedObject.gameObject.GetComponent<Food>();
            if (food != null)
            {
                FoodInArea.Add(food);
            }
        }

        /// <summary>
        /// Вызывается когда еда покидает зону действия и удаляет её из списка
        /// </summary>
        public void OnFoodLeftArea(DetectedObject detectedObject)
        {
            Food food = detectedObject.gameObject.GetComponent<Food>();
            if (food != null)
            {
                // Remove takes out one entry only, so a duplicate from a repeated entry stays in
                // the list.
                FoodInArea.Remove(food);
            }
        }
    }
}
