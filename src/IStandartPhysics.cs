/*
 * Provides the Transform and Rigidbody that physics code works on.
 */
using UnityEngine;

public interface IStandartPhysics 
{
    Transform GetTransform();

    Rigidbody GetRigidbody();    
}
