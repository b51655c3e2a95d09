/*
 * Pairs a transform with a radius vector, both set by the constructor.
 */
using UnityEngine;

public class structPoolObj
{
    public Transform transform;
    public Vector3 radius;

    public structPoolObj(Transform transform, Vector3 radius)
    {
        this.transform = transform;
        this.radius = radius;
    }
}
