/*
 * A static giant crab obstacle that caches its radius at Start and is placed by SpawnObject when
 * spawned.
 */
using UnityEngine;

public class TrapGigantCrab : WorldObjectSpawner, ITrap
{

    private Vector3 _ColliderRadius;

    // Use this for initialization
    void Start()
    {
        _ColliderRadius = GetObjectRadius(this.gameObject);
    }

    public void Spawn()
    {
        this.transform.gameObject.SetActive(true);

        SpawnObject(this.gameObject, _ColliderRadius, 10f, 10f);
    }
}
