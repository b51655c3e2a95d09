/*
 * A cemetery zone that harms monsters standing in it and periodically spawns food inside itself
 * through FoodManager. Trigger enter and exit keep MonstersInZone in step with each monster's
 * TakeDamage buff. Update deals damage once per period and respawns food on its own timer.
 * FoodInZone drops entries when the DelegatesManager food-eaten event names them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapDebuffDamage : WorldObjectSpawner, ITrap
{
    List<Monster> MonstersInZone = new List<Monster>();
    internal List<Food> FoodInZone = new List<Food>();

    CapsuleCollider _Collider;
    [NonSerialized]
    internal Vector3 ColliderRadius;
    Transform _transform;
    
    /// <summary>
    /// Fraction of max health taken per tick, on top of a flat 3; remote settings can change it.
    /// </summary>
    float _DamageAmount = 0.02f;
    float _DamageTimePeriod = 1f;
    float _RespawnFoodTimePeriod = 60f;
    float _DamageTimer = 0;
    float _RespawnFoodTimer = 0;

    // Use this for initialization
    void Start()
    {
        _Collider = GetComponent<CapsuleCollider>();
        if (_Collider == null)
        {
            Debug.LogError("Capsule collider not found!");
            return;
        }
        ColliderRadius = GetObjectRadius(this.gameObject);
        _transform = this.transform;

        LoadRemoteSettings();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);

        FillIgnoreHitsTag();
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);
    }

    void LoadRemoteSettings()
    {
        _DamageAmount = RemoteSettings.GetFloat("DeBuff_TakedDamagePercent", _DamageAmount);
        _RespawnFoodTimePeriod = RemoteSettings.GetFloat("DeBuff_CemeteryPeriodSpawnFood", _RespawnFoodTimePeriod);
    }

    void Update()
    {
        // Timers are checked before they grow, so the first damage arrives once a full period has
        // built up after Start.
        if(_DamageTimer >= _DamageTimePeriod)
        {
            for (int i=0; i<MonstersInZone.Count; i++)
            {
                var monster = MonstersInZone[i];
                // A monster whose TakeDamage buff has ended is dropped from the list, and i is
                // stepped back so the next entry, shifted into this slot, is not skipped.
                if (monster.Buffs.IsBuffActive(Buffs.BuffsTypes.TakeDamage) == false)
                {
                    // предотвратить критическую ошибку
                    MonstersInZone.Remove(monster);
                    i--;
                    continue;
                }
                
                // For a monster with 100 max health and the default 0.02, each tick deals 3 + 2 =
                // 5.
                monster.TakeDamage(3f + (monster.GetMaxHealth() * _DamageAmount), null, new TextDamageReason("你死于诅咒", "Cemetery"));
            }

            _DamageTimer = 0;
        }
        if (_RespawnFoodTimer >= _RespawnFoodTimePeriod)
        {
            // A new batch of food appears every _RespawnFoodTimePeriod seconds, 60 by default.
            FoodManager.Link.SpawnCemeteryFood(this);
            _RespawnFoodTimer = 0;
        }

        _DamageTimer += Time.deltaTime;
        _RespawnFoodTimer += Time.deltaTime;
    }

    public void Spawn()
    {
        this._transform.gameObject.SetActive(true);

        SpawnObject(this.gameObject, ColliderRadius, 10f, 15f);

        // Food is placed at spawn time too, without waiting for the first respawn period.
        FoodManager.Link.SpawnCemeteryFood(this);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Enemy")
        {
            var monster = other.GetComponent<Monster>();

            bool alreadyInsideCemetery = false;
            // Prevents double entries, so the enter event fires once per stay, though the buff
            // below is renewed on every entry.
            for (int i = 0; i < MonstersInZone.Count;i++)
            {
                if(MonstersInZone[i] == monster)
                {
                    alreadyInsideCemetery = true;
                }
            }

            if(alreadyInsideCemetery == false)
            {
                MonstersInZone.Add(monster);
                DelegatesManager.OnMonsterEnterOnCemetery(monster);
            }

            // The very long duration keeps the buff active until OnTriggerExit turns it off.
            monster.Buffs.ActivateBuff(Buffs.BuffsTypes.TakeDamage, 99999f);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Enemy")
        {
            var monster = other.GetComponent<Monster>();
            MonstersInZone.Remove(monster);
            monster.Buffs.DeActivateBuff(Buffs.BuffsTypes.TakeDamage);

            DelegatesManager.OnMonsterExitFromCemetery(monster);
        }
    }

    void OnMonsterEatFood(Monster monster, Food food)
    {
        for(int i=0; i < FoodInZone.Count; i++)
        {
            if(FoodInZone[i] == food)
            {
                FoodInZone.Remove(food);
            }
        }
    }

    void OnEnable()
    {
        // Paired with OnDisable so a disabled zone stops tracking eaten food.
        DelegatesManager.OnMonsterEatFood += OnMonsterEatFood;
    }

    void OnDisable()
    {
        DelegatesManager.OnMonsterEatFood -= OnMonsterEatFood;
    }

    void FillIgnoreHitsTag()
    {
        // Adds food to the inherited tag list that WorldObjectSpawner uses.
        IgnoreHitObjectsTags.Add("Food");
    }
}
