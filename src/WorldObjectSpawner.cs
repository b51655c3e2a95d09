/*
 * Places objects at random points of the game field. It retries until the object overlaps no
 * object whose tag is in the hit list, is at least a minimum distance from the player and lies
 * outside a radius around the origin. The overlap test uses the inherited GetObjectHitObjects, and
 * GetObjectRadius supplies the extent to test with. All retries share one cap of 201 placements,
 * after which the last position is kept and a warning is logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldObjectSpawner : MainObject
{

    public WorldObjectSpawner()
    {
        _hitObjectTags = new List<string>()
        {
             "Trap_Worm",
             "Trap_GigantCrab",
             "Trap_BuffRock",
             "Food",
             "QuestPlatform",
             "Trap_Deceleration",
             "Trap_DebuffDamage",
             "Trap_MonsterHeal",
             "Decoration"
        };
        IgnoreHitObjectsTags = new List<string>();
    }
    //Objects detected hits
    private List<string> _hitObjectTags;

    //Objects which will be ignored from hitting objects trigger
    public List<string> IgnoreHitObjectsTags;

    //---------------------------------------------
    private Player _linkToPlayer;
    internal bool IsObjectHitOtherObject(Transform trsObject, Vector3 radius)
    {
        
       List<Transform> hitObjects = GetObjectHitObjects(trsObject, radius);
        if(hitObjects != null)
        {
            bool skip = false;
            // Ignored tags are checked first, so a tag that appears in both lists never counts as
            // a hit.
            foreach (Transform hitObj in hitObjects)
            {
                foreach (string igntag in IgnoreHitObjectsTags)
                    if(hitObj.tag == igntag)
                    {
                        skip = true;
                        break;
                    }
                if (skip)
                {
                    skip = false;
                    continue;
                }

                foreach (string tag in _hitObjectTags)
                    if (hitObj.tag == tag)
                        return true;

            }
        }
        return false;
    }

    internal void SpawnObject(GameObject obj, Vector3 objectRadius, float minDistToPlayer = 1f, float minDistToCenter = 1f)
    {
        int tempCounter = 0;
        do
        {
            // One counter covers both loops. A position that clears the overlap test but fails a
            // distance check starts the inner loop again, and 201 placements in total end the
            // search.
            if (tempCounter > 200)
                break;

            do
            {
                // The current local height is kept; only the position on the field is randomised.
                float originPositionYPosition = obj.transform.localPosition.y;
                obj.transform.localPosition = Helper.GetRandomPointOnGameField(originPositionYPosition);
                tempCounter++;
                if (tempCounter > 200)
                    break;
            } while (IsObjectHitOtherObject(obj.transform, objectRadius));

        } while (GetDistanceObjectToPlayer(obj.transform) < minDistToPlayer || IsNearCenterMap(obj.transform.localPosition, minDistToCenter));

        if (tempCounter > 200)
        {
            Debug.LogWarning("[SPAWN OBJECT]: Object " + obj.transform.name + "tried spawn too many times (over 200)");
        }
    }

    internal static Vector3 GetObjectRadius(GameObject obj)
    {
        Vector3 result = Vector3.zero;
        Collider col = obj.GetComponent<Collider>();
        Vector3 localScale = obj.transform.localScale; //Important!
        if (col is CapsuleCollider)
        {
            CapsuleCollider capsCol = (CapsuleCollider)col;
            result = new Vector3(capsCol.radius * localScale.x, capsCol.radius * localScale.y, capsCol.radius * localScale.z);
        }
        else if (col is BoxCollider)
        {
            BoxCollider boxCol = (BoxCollider)col;
            // Boxes use their full size, not half, so size (2, 1, 2) at scale (1.5, 1, 1.5) gives
            // (3, 1, 3), then (4, 2, 4) after the padding below. A missing or other collider
            // yields (1, 1, 1).
            result = new Vector3(boxCol.size.x * localScale.x, boxCol.size.y * localScale.y, boxCol.size.z * localScale.z);
        }
        result += Vector3.one;
        return result;
    }
    private float GetDistanceObjectToPlayer(Transform trapTransform)
    {
        if (_linkToPlayer == null)
        {
            GameObject player = GameObject.FindWithTag("Player");
            if (player != null)
            {
                _linkToPlayer = player.GetComponent<Player>();
            }
            if(_linkToPlayer == null)
            {
                Debug.LogError("Player not found");
                // Without a player, 1.1 is returned, which passes the default minimum distance of
                // 1.
                return 1.1f;
            }
        }

        // Measured from the body's world position to the object's local position.
        return Vector3.Distance(_linkToPlayer.bodyTransform.position, trapTransform.localPosition);
    }

    private bool IsNearCenterMap(Vector3 pos, float dist)
    {
        if (Vector3.Distance(pos, Vector3.zero) <= dist)
            return true;

        return false;
    }
}
