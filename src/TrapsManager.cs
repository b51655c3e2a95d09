/*
 * TrapsManager collects trap components from the scene by tag in Awake, one list per trap type,
 * and exposes them through the static Link. Other components can read the pools in their Start;
 * for example, FoodManager sizes its cemetery food by PoolDebuffDamage. In Start, every pool
 * except death balls is spawned through the ITrap interface. SpawnAllTrap is public so that
 * GameManager can respawn some pools when a round is recovered. The Is methods classify an object
 * purely by its tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapsManager : MonoBehaviour {
    public const int MIN_DISTANCE_TRAP_FROM_PLAYER = 10;
    public const int MIN_DISTANCE_TRAP_FROM_CENTER = 10;

    /// <summary>
    /// These initial empty lists are replaced in Awake by the lists built from tags.
    /// </summary>
    public List<TrapWorm> PoolGigantWorms = new List<TrapWorm>();
    public List<TrapGigantCrab> PoolGigantCrab = new List<TrapGigantCrab>();
    public List<TrapBuffRock> PoolBuffRocks = new List<TrapBuffRock>();
    public List<TrapDeathBall> PoolDeathBall = new List<TrapDeathBall>();
    public List<TrapDeceleration> PoolDeceleration = new List<TrapDeceleration>();
    public List<TrapDebuffDamage> PoolDebuffDamage = new List<TrapDebuffDamage>();
    public List<TrapMonsterHeal> PoolMonsterHeal = new List<TrapMonsterHeal>();

    public static TrapsManager Link {
        get;
        private set;
    }

    void Awake() {
        Link = this;
        this.PoolGigantWorms = this.LoadPoolTrap<TrapWorm>("Trap_Worm");
        this.PoolGigantCrab = this.LoadPoolTrap<TrapGigantCrab>("Trap_GigantCrab");
        this.PoolBuffRocks = this.LoadPoolTrap<TrapBuffRock>("Trap_BuffRock");
        this.PoolDeathBall = this.LoadPoolTrap<TrapDeathBall>("Trap_DeathBall");
        this.PoolDeceleration = this.LoadPoolTrap<TrapDeceleration>("Trap_Deceleration");
        this.PoolDebuffDamage = this.LoadPoolTrap<TrapDebuffDamage>("Trap_DebuffDamage");
        this.PoolMonsterHeal = this.LoadPoolTrap<TrapMonsterHeal>("Trap_MonsterHeal");
    }

    void Start() {
        this.SpawnAllTrap<TrapWorm>(this.PoolGigantWorms);
        this.SpawnAllTrap<TrapGigantCrab>(this.PoolGigantCrab);
        this.SpawnAllTrap<TrapBuffRock>(this.PoolBuffRocks);
        this.SpawnAllTrap<TrapDeceleration>(this.PoolDeceleration);
        this.SpawnAllTrap<TrapDebuffDamage>(this.PoolDebuffDamage);
        this.SpawnAllTrap<TrapMonsterHeal>(this.PoolMonsterHeal);
    }

    private List<T> LoadPoolTrap<T>(string trapTag) {
        // FindGameObjectsWithTag returns only active objects, so traps that are inactive at Awake
        // are not pooled.
        GameObject[] sourcePool = GameObject.FindGameObjectsWithTag(trapTag);
        return this.FillPoolTrapObject<T>(sourcePool);
    }

    private List<T> FillPoolTrapObject<T>(GameObject[] sourcePool) {
        List<T> pool = new List<T>();
        foreach (GameObject obj in sourcePool) {
            T TrapObject = obj.GetComponent<T>();
            pool.Add(TrapObject);
        }
        return pool;
    }

    public void SpawnAllTrap<T>(List<T> poolTrap) {
        ITrap trapComponent;
        foreach (T trapObject in poolTrap) {
            // Each element is cast to ITrap, so a T that does not implement it throws
            // InvalidCastException here.
            trapComponent = (ITrap)trapObject;
            trapComponent.Spawn();
        }
    }

    /// <summary>
    /// Each of these checks compares one exact tag, so an object counts as one kind only if its tag
    /// matches.
    /// </summary>
    public bool IsBuffRock(GameObject obj) {
        if (obj.tag == "Trap_BuffRock") {
            return true;
        }
        return false;
    }

    public bool IsMonsterHeal(GameObject obj) {
        if (obj.tag == "Trap_MonsterHeal") {
            return true;
        }
        return false;
    }

    public bool IsDebuffDamage(GameObject obj) {
        if (obj.tag == "Trap_DebuffDamage") {
            return true;
        }
        return false;
    }

    public bool IsDeathTrap(GameObject obj) {
        if (obj.tag == "Trap_Worm") {
            return true;
        }
        return false;
    }
}
