/*
 * Gives callers an object's Vector3 position and its GameObject.
 */
using UnityEngine;

public interface IBehaviourObject 
{
    Vector3 GetPosition();

    GameObject GetGameObject();
}
