/*
 * Scatters randomly chosen decoration prefabs under this object once, at Start. There are three
 * kinds (no-collision, obstacle and physics), with counts that default to 100, 10 and 10 and are
 * replaced by RemoteSettings values when present. The counts are read before spawning, and later
 * remote updates change only the stored counts, not what was already spawned. Each instance is
 * created at x = -100, parented here and handed to the inherited SpawnObject with a unit scale
 * vector.
 */
using UnityEngine;


public class Decorations : WorldObjectSpawner {
    public GameObject[] MeshNoCollision;
    public GameObject[] MeshObstacle;
    public GameObject[] MeshPhysics;

    Transform _transform;

    int CountNoCollisionObjects = 100;
    int CountObstacleObjects = 10;
    int CountPhysicsObjects = 10;

    void Start() {
        _transform = transform;

        // Must precede SpawnAllObjects so that remote counts apply to this spawn.
        HandleRemoteUpdate();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
        SpawnAllObjects();
    }

    void SpawnAllObjects() {
        // No collision objects  
        for (int i = 0; i < CountNoCollisionObjects; i++) {
            // Each prefab array must be non-empty whenever its count is above zero, since
            // Random.Range(0, 0) gives 0 and would index an empty array.
            int id = Random.Range(0, MeshNoCollision.Length);
            GameObject decoration = Instantiate(MeshNoCollision[id], new Vector3(-100, 0, 0), Quaternion.identity);
            // Integer Random.Range excludes its upper bound, so the yaw is a whole degree from 0
            // to 358; pitch and roll come from the prefab.
            decoration.transform.eulerAngles = new Vector3(MeshNoCollision[id].transform.eulerAngles.x, Random.Range(0, 359), MeshNoCollision[id].transform.eulerAngles.z);
            decoration.transform.SetParent(_transform);
            SpawnObject(decoration, Vector3.one);
        }

        // Obstacle objects  
        for (int i = 0; i < CountObstacleObjects; i++) {
            int id = Random.Range(0, MeshObstacle.Length);
            GameObject decoration = Instantiate(MeshObstacle[id], new Vector3(-100, MeshObstacle[id].transform.position.y, 0), Quaternion.identity);
            decoration.transform.eulerAngles = new Vector3(MeshObstacle[id].transform.eulerAngles.x, Random.Range(0, 359), MeshObstacle[id].transform.eulerAngles.z);
            decoration.transform.SetParent(_transform);
            SpawnObject(decoration, Vector3.one);
        }

        // Physics objects  
        for (int i = 0; i < CountPhysicsObjects; i++) {
            int id = Random.Range(0, MeshPhysics.Length);
            GameObject decoration = Instantiate(MeshPhysics[id], new Vector3(-100, 0, 0), Quaternion.identity);
            // Physics objects keep the prefab's full rotation, with no random yaw.
            decoration.transform.eulerAngles = new Vector3(MeshPhysics[id].transform.eulerAngles.x, MeshPhysics[id].transform.eulerAngles.y, MeshPhysics[id].transform.eulerAngles.z);
            decoration.transform.SetParent(_transform);
            SpawnObject(decoration, Vector3.one);
        }
    }

    void OnDestroy() {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void HandleRemoteUpdate() {
        CountNoCollisionObjects = RemoteSettings.GetInt("CountDecoration_NoCollision", CountNoCollisionObjects);
        CountObstacleObjects = RemoteSettings.GetInt("CountDecoration_Obstacle", CountObstacleObjects);
        CountPhysicsObjects = RemoteSettings.GetInt("CountDecoration_Physic", CountPhysicsObjects);
    }
}
