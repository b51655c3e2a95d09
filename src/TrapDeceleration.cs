/*
 * A slowing zone: monsters entering get the Deceleration buff and a spinning status icon, and
 * leaving removes both. Spawn places and enables the zone.
 */
using UnityEngine;

public class TrapDeceleration : WorldObjectSpawner, ITrap
{
    public Sprite DecelerationIcon;
    CapsuleCollider _Collider;

    Vector3 _ColliderRadius;
    Transform _transform;

    // Use this for initialization
    void Start()
    {
        _Collider = GetComponent<CapsuleCollider>();
        if (_Collider == null)
        {
            Debug.LogError("Capsule collider not found!");
            // Without a capsule collider Start stops before caching the radius and transform,
            // which Spawn relies on.
            return;
        }
        _ColliderRadius = GetObjectRadius(this.gameObject);
        _transform = this.transform;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Enemy")
        {
            var monster = other.GetComponent<Monster>();

            if(monster == null)
            {
                return;
            }

            monster.StatusBar.ShowIcon(DecelerationIcon);
            monster.StatusBar.RotateIcon(2, 60f, -1, -1, 0.5f);

            // The very long duration keeps the slow active until OnTriggerExit removes it.
            monster.Buffs.ActivateBuff(Buffs.BuffsTypes.Deceleration, 99999f);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Enemy")
        {
            var monster = other.GetComponent <Monster>();

            if (monster == null)
            {
                return;
            }

            monster.Buffs.DeActivateBuff(Buffs.BuffsTypes.Deceleration);
            monster.StatusBar.HideIcon();
            monster.StatusBar.StopRotateIcon();
        }
    }

    public void Spawn()
    {
        this._transform.gameObject.SetActive(true);
        SpawnObject(this.gameObject, _ColliderRadius, 10f, 10f);
    }
}
