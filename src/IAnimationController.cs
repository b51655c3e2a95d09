/*
 * Drives movement animation from a speed and a status flag.
 */
using UnityEngine;

public interface IAnimationController 
{
    void Move(float speed, bool status);
}
