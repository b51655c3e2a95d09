/*
 * Anything that can report a Vector3 position to act as a goal.
 */
using UnityEngine;

public interface IGoalObject
{
    Vector3 GetPosition();
}
