using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every object placed on the field: what overlaps it and its turn about the Y axis.
/// </summary>
public class MainObject : MonoBehaviour
{
    /// <summary>
    /// Transforms of the colliders that overlap the extent around trsObject on the ground plane;
    /// the object's own colliders are left out.
    /// </summary>
    public List<Transform> GetObjectHitObjects(Transform trsObject, Vector3 radius)
    {
        List<Transform> hitObjects = new List<Transform>();
        foreach (Collider col in Physics.OverlapSphere(trsObject.position, Mathf.Max(radius.x, radius.z)))
        {
            if (col.transform == trsObject || col.transform.IsChildOf(trsObject))
                continue;
            hitObjects.Add(col.transform);
        }
        return hitObjects;
    }

    /// <summary>
    /// Sets the Y rotation in world (WorldCoordinate.World) or local (WorldCoordinate.Local) space.
    /// </summary>
    public void SetRotY(float angle, short coord)
    {
        if (coord == WorldCoordinate.Local)
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, angle, transform.localEulerAngles.z);
        else
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
    }
}
