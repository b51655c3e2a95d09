/*
 * A pickup rock that grants the player a random buff on contact and then recharges. Start caches
 * the collider radius and particle child and reads the reload time from RemoteSettings. Spawn
 * places and activates the rock. Any player, enemy or slider touching an active rock uses it up,
 * which hides the particle and starts a countdown. Update reactivates the rock when the countdown
 * ends.
 */
using System;
using UnityEngine;

public class TrapBuffRock : WorldObjectSpawner, ITrap, IGoalObject
{
    GameObject _objParticle;
    private Vector3 _ColliderRadius;

    public bool isActive = false;

    private float _reloadTimer;
    /// <summary>
    /// How long the rock stays used up; remote settings can replace this value.
    /// </summary>
    private float _reloadTime = GameConstants.defaultReloadBuffDuration;

    // Use this for initialization
    void Start()
    {
        CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
        // Without a capsule collider Start stops here, leaving the radius, particle and reload
        // settings unset.
        if (capsuleCollider == null)
        {
            Debug.LogError("Capsule collider not found!");
            return;
        }
        _ColliderRadius = GetObjectRadius(this.gameObject);

        _objParticle = Helper.GetChildObjectWithTag(transform, "Trap_BuffRockParticle");

        LoadRemoteSettings();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);
    }

    void LoadRemoteSettings()
    {
        _reloadTime = RemoteSettings.GetFloat("BuffRock_ReloadTime", GameConstants.defaultReloadBuffDuration);
        // The handler removes itself after it runs, so only the first update event after Start
        // refreshes the reload time.
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);
    }

    public void Spawn()
    {
        ActivateRock();
        SpawnObject(this.gameObject, _ColliderRadius, 10f, 10f);
        // Activation comes before placement so the object is enabled when SpawnObject positions
        // it.
        SetRotY(-200f, WorldCoordinate.World);
    }

    void ActivateRock()
    {
        this.gameObject.SetActive(true);
        _objParticle.SetActive(true);
        // Clearing the timer keeps Update from counting down while the rock is active.
        _reloadTimer = 0f;
        isActive = true;
    }

    void DeActivateRock()
    {
        _reloadTimer = _reloadTime;
        _objParticle.SetActive(false);
        isActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        // в времени возрождения
        if (_reloadTimer > 0f)
        {
            // Once the timer reaches zero or below, the else branch reactivates an inactive rock
            // on the next frame.
            _reloadTimer -= Time.deltaTime;
        }
        else
        {
            // если неактивен, то активировать 
            if (isActive == false)
            {
                ActivateRock();
            }
        }

    }

    void OnCollisionEnter(Collision other)
    {
        // неактивные скалы не дают баффа
        if (isActive == false)
        {
            return;
        }

        Monster monster = null;

        if (other.collider.tag == "Player")
        {
            var player = other.gameObject.GetComponent<Player>();
            if (player == null)
            {
                return;
            }

            // Only the player receives a buff; enemies and sliders just use up the rock.
            GiveBuff(player);
            DeActivateRock();

            monster = player;
        }
        else if (other.collider.tag == "Enemy")
        {
            var enemy = other.gameObject.GetComponent<Enemy>();

            if (enemy == null)
            {
                return;
            }

            DeActivateRock();
            monster = enemy;
        }
        else if (other.collider.tag == "Slider")
        {
            DeActivateRock();
        }
        else
        {
            // Any other object leaves the rock unused.
            return;
        }

        // Reached when the rock was used, with monster still null for sliders.
        DelegatesManager.OnMonsterTakeBuffRock(monster);
        // Tells goal-seeking code that this rock is no longer available; it is reached only when
        // the rock was used.
        SporeAI.Delegates.OnGoalWasDestroyed.Invoke(this, null);
    }

    void GiveBuff(Player player)
    {
        int buffName = (int)Buffs.BuffsTypes.BonusDNA;
        // Range with int arguments excludes the top, giving 0 to 99, so each of the five bands
        // covers 20 values; for example, 45 gives IncDamage.
        int randomBuff = UnityEngine.Random.Range(0, 100);

        if (randomBuff < 20)
        {
            buffName = (int)Buffs.BuffsTypes.BonusDNA;
        }
        else if (randomBuff < 40)
        {
            buffName = (int)Buffs.BuffsTypes.MulDNA;
        }
        else if (randomBuff < 60)
        {
            buffName = (int)Buffs.BuffsTypes.IncDamage;
        }
        else if (randomBuff < 80)
        {
            buffName = (int)Buffs.BuffsTypes.IncSpeed;
        }
        else if (randomBuff < 100)
        {
            buffName = (int)Buffs.BuffsTypes.GodMode;
        }

        player.Buffs.ActivateBuff(buffName, -1f);
        AudioManager.Link.playTakeBuff();
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }


}
