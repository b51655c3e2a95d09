/*
 * FoodManager pools all food objects and hands out the inactive ones. In Start it instantiates
 * standard food, with the count taken from a remote setting, and cemetery food, with a
 * per-cemetery count times the number of debuff-damage traps. It then creates the per-type lists,
 * spawns every standard food and hides all remains. The per-type getters fill their lists lazily
 * from poolFood and return the cached list once it is non-empty. Cemetery food is placed inside a
 * trap's zone up to a cap, and remains are reactivated at a monster's death position with
 * level-scaled rewards. CreateCemeteryFood needs TrapsManager's Awake to have filled its pools
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using SporeAI;

/// <summary>
/// The static Link is set in Awake, so other components should only use it from their Start or
/// later.
/// </summary>
public class FoodManager : MonoBehaviour {
    public enum fType {
        Standart,
        MonsterRemains,
        Cemetery
    };
    public List<Food> poolFood;

    /// <summary>
    /// These starting values are replaced in Start by remote settings that default to 90 and 10.
    /// </summary>
    private int _countFood = 250;
    private int _countCemeteryFood = 10;
    public MeshFilter[] poolMeshStandartFood;

    public GameObject FoodPrefab;

    /// <summary>
    /// These lists stay null until Start creates them, after the Create calls. Until then,
    /// GetStandartFood and GetCemeteryFood return null.
    /// </summary>
    [System.NonSerialized] internal List<GameObject> PoolStandartFood;
    [System.NonSerialized] internal List<GameObject> PoolMonsterRemains;
    [System.NonSerialized] internal List<GameObject> PoolCemeteryFood;

    public static FoodManager Link {
        get;
        private set;
    }

    void Awake() {
        Link = this;
    }

    void Start() {
        _countFood = RemoteSettings.GetInt("AmountOfFood", 90);
        _countCemeteryFood = RemoteSettings.GetInt("AmountOfCemeteryFoodOnOneCem", 10);
        if (poolFood == null) {
            poolFood = new List<Food>();
        }
        CreateFood();
        CreateCemeteryFood();

        PoolStandartFood = new List<GameObject>();
        PoolMonsterRemains = new List<GameObject>();
        PoolCemeteryFood = new List<GameObject>();

        this.spawnAllStandartFood();
        this.hideAllMonsterRemains();
    }

    void CreateFood() {
        Transform container = GameObject.FindGameObjectWithTag("FoodContainer").transform;
        for (int i = 0; i < _countFood; i++) {
            // New food starts off the field at x = -100 until Spawn moves it. Its FoodType comes
            // from the prefab.
            GameObject objFood = Instantiate(FoodPrefab, new Vector3(-100, 0f, 0), Quaternion.identity);
            objFood.transform.SetParent(container);
            poolFood.Add(objFood.GetComponent<Food>());
        }
    }

    void CreateCemeteryFood() {
        Transform container = GameObject.FindGameObjectWithTag("CemeteryFoodContainer").transform;
        // For example, 10 food per cemetery with 3 debuff-damage traps creates 30 objects.
        for (int i = 0; i < _countCemeteryFood * TrapsManager.Link.PoolDebuffDamage.Count; i++) {
            GameObject objFood = Instantiate(FoodPrefab, new Vector3(-100, 0f, 0), Quaternion.identity);
            objFood.transform.SetParent(container);
            Food food = objFood.GetComponent<Food>();
            food.FoodType = fType.Cemetery;
            poolFood.Add(food);
            food.SetRandomMesh();
            // Cemetery food starts inactive and only appears through SpawnCemeteryFood.
            objFood.SetActive(false);
        }
    }

    private void spawnAllStandartFood() {
        if (poolFood.Count < 1) {
            return;
        }

        foreach (Food food in poolFood) {
            // Pool entries can be destroyed objects, so nulls are skipped. Only Standart entries
            // are spawned here.
            if (food == null) {
                continue;
            }
            if (food.FoodType != fType.Standart) {
                continue;
            }
            food.Spawn();
        }
    }

    private void hideAllMonsterRemains() {
        foreach (GameObject food in GetMonsterRemainsFood()) {
            food.SetActive(false);
        }
    }

    internal List<GameObject> GetStandartFood() {
        if (this.PoolStandartFood == null) {
            return null;
        }
        // Once filled, the cached list is returned. If no food of the type exists, the list stays
        // empty and poolFood is scanned again on every call.
        if (this.PoolStandartFood != null && this.PoolStandartFood.Count > 0) {
            return this.PoolStandartFood;
        }
        foreach (Food food in this.poolFood) {
            if (food.FoodType != fType.Standart) {
                continue;
            }
            this.PoolStandartFood.Add(food.gameObject);
        }
        return this.PoolStandartFood;
    }

    internal List<GameObject> GetCemeteryFood() {
        if (this.PoolCemeteryFood == null) {
            return null;
        }
        if (this.PoolCemeteryFood != null && this.PoolCemeteryFood.Count > 0) {
            return this.PoolCemeteryFood;
        }
        foreach (Food food in this.poolFood) {
            if (food.FoodType != fType.Cemetery) {
                continue;
            }
            this.PoolCemeteryFood.Add(food.gameObject);
        }
        return this.PoolCemeteryFood;
    }

    /// <summary>
    /// Unlike the other getters, this one has no null check, so PoolMonsterRemains must already
    /// exist from Start.
    /// </summary>
    internal List<GameObject> GetMonsterRemainsFood() {
        if (this.PoolMonsterRemains != null && this.PoolMonsterRemains.Count > 0) {
            return this.PoolMonsterRemains;
        }
        foreach (Food food in this.poolFood) {
            if (food.FoodType != fType.MonsterRemains) {
                continue;
            }
            this.PoolMonsterRemains.Add(food.gameObject);
        }
        return this.PoolMonsterRemains;
    }

    internal void SpawnStandartFood(GameObject objFood) {
        Food objectSpawner = objFood.GetComponent<Food>();
        if (objectSpawner == null) {
            return;
        }
        objectSpawner.Spawn();
    }

    internal void SpawnCemeteryFood(TrapDebuffDamage cemetery) {
        foreach (GameObject food in GetCemeteryFood()) {
            if (food.activeSelf) {
                continue;
            }
            // The cap is counted on the trap's own FoodInZone list, which this method only adds
            // to.
            if (cemetery.FoodInZone.Count >= this._countCemeteryFood) {
                break;
            }
            // Food lands in a square inside the collider radius minus 2, keeping its height. For
            // example, a radius of 8 gives offsets from -6 to 6 on x and z.
            var radiusArena = cemetery.ColliderRadius.x - 2;
            food.transform.position = new Vector3(cemetery.transform.position.x + Random.Range(-radiusArena, radiusArena), food.transform.position.y, cemetery.transform.position.z + Random.Range(-radiusArena, radiusArena));
            food.SetActive(true);
            cemetery.FoodInZone.Add(food.GetComponent<Food>());
        }
    }

    /// <summary>
    /// Only the first inactive remains object is used. If every one is active, nothing spawns.
    /// </summary>
    internal void SpawnMonsterRemains(Vector3 position, int monsterLevel) {
        foreach (GameObject food in GetMonsterRemainsFood()) {
            if (food.activeSelf) {
                continue;
            }
            food.SetActive(true);
            food.transform.position = position;
            Food objectSpawner = food.GetComponent<Food>();
            // Rewards grow with level. For example, a level 5 monster leaves remains worth 15 HP
            // and 15 DNA.
            objectSpawner.AddsHP = 10 + monsterLevel;
            objectSpawner.AddsDNA = 10 + monsterLevel;
            break;
        }
    }
}
