using UnityEngine;

/// <summary>
/// Places the death zone (the DeadZoneController prefab) at a random point of the field, and a new
/// one whenever respawn is set.
/// </summary>
public class SpawnerDeadZone : MonoBehaviour
{
    public GameObject DeadZonePrefab;

    /// <summary>
    /// Set when the zone is gone; the next frame places a new one.
    /// </summary>
    public bool respawn;

    private GameObject _deadZone;

    public static SpawnerDeadZone Link { get; private set; }

    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        SpawnDeadZone();
    }

    void Update()
    {
        if (respawn)
        {
            respawn = false;
            SpawnDeadZone();
        }
    }

    void SpawnDeadZone()
    {
        _deadZone = Instantiate(DeadZonePrefab, Helper.GetRandomPointOnGameField(), Quaternion.identity, transform);
    }

    /// <summary>
    /// Removes the zone that has just killed; a new one follows.
    /// </summary>
    public void DeleteDeadZone()
    {
        if (_deadZone == null)
            return;

        Destroy(_deadZone);
        _deadZone = null;
        respawn = true;
    }
}
