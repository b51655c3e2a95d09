/*
 * Gives AI code a unit's transform, rigidbody, Motion, speed and animator, plus movement checks
 * and a Move call.
 */
using UnityEngine;
using StandartPhysics;

public interface ISporeAIController 
{
    Transform GetTransform();

    Rigidbody GetRigidbody();

    Motion GetMotionSystem();

    float GetActualSpeed();

    IAnimationController GetAnimationController();

    bool IsBotVisitOnCemetery();

    void Move(Vector3 direction);

    bool IsCanMove();
}
