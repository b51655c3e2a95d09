/*
 * Base for player and enemy creatures: it holds health, freeze state, skin and links to animation
 * and physics. Health changes go through SetHealth, which caps the value at the maximum and pushes
 * it to the status bar, and through TakeDamage, which raises the death, kill and damage events.
 * Speed and damage start from remote base values plus improvements, then are multiplied by active
 * buffs and abilities. BaseAwake must run before Move does anything, and BaseUpdate runs each
 * frame to count down freeze time.
 */
using System;
using UnityEngine;

public class Monster : WorldObjectSpawner, IDamageReason, IBehaviourObject, IStandartPhysics
{
  public const int MAX_MONSTER_SKIN_ELEMENT = 9;
  public float Health = 100f;
  internal int Level;
  internal MonsterSkin Skin;
  internal ImproveParams ImproveParam;
  internal Abilities Abilities;
  internal Buffs Buffs;
  internal Monster.eMonsterStatus MonsterStatus;
  internal FreezeStatus.StatusType MonsterFreeze;
  internal IStatusBar3D StatusBar;
  internal float FreezeTime;
  internal Animator animator;
  internal MonsterAnimationController animationController;
  internal Transform bodyTransform;
  internal Rigidbody rigidBody;
  internal Collider Collider;
  internal StandartPhysics.Motion MotionSystem;
  internal float MaxHealth = 100f;
  /// <summary>
  /// Seconds left before the attack sound may play again; after each play it is set to the clip
  /// length.
  /// </summary>
  private float _delaySoundDamage;
  /// <summary>
  /// Seconds until the next contact bite is allowed; while it is above zero, OnCollStay only counts
  /// it down.
  /// </summary>
  private float DamageTimerDelay;
  public bool isLoaded;

  public void BaseAwake()
  {
    this.MotionSystem = new StandartPhysics.Motion();
  }

  internal void CreateStatusBarUnderMonster()
  {
    if (PrefabsManager.Link == null)
      return;
    // The bar is spawned as a child of this monster at the prefab's local position and rotation.
    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PrefabsManager.Link.StatusBar, PrefabsManager.Link.StatusBar.transform.localPosition, PrefabsManager.Link.StatusBar.transform.localRotation, this.gameObject.transform);
    gameObject.transform.localPosition = PrefabsManager.Link.StatusBar.transform.localPosition;
    gameObject.transform.SetAsFirstSibling();
    this.StatusBar = gameObject.GetComponent<MonsterStatusBar>();
  }

  public void Move(Vector3 direction)
  {
    // Ignored until the monster is loaded and BaseAwake has created the motion system.
    if (!this.isLoaded || this.MotionSystem == null)
      return;
    this.MotionSystem.Move(new StandartPhysics.MoveParams(this, direction, RemoteSettingsMonster.Link.GetBasicSpeed(), this.GetActualSpeed(), this.animationController));
  }

  public virtual float GetActualSpeed()
  {
    // Buff scale factor times the speed from improvements.
    return this.Buffs.GetSpeedScaleFactor() * this.GetSpeedFromImprove();
  }

  public float GetHealth()
  {
    return this.Health;
  }

  public void SetMaxHealth(float maxHealth)
  {
    this.MaxHealth = maxHealth;
  }

  public virtual float GetMaxHealth()
  {
    return this.MaxHealth;
  }

  /// <summary>
  /// Ignored entirely while GodMode or Invulnerability is active, when this monster is
  /// already dead, or when the attacker is dead. Death events fire only during active play; the
  /// damage event always fires, with the amount truncated to int.
  /// </summary>
  public void TakeDamage(float damage, Monster attacker = null, IDamageReason damageReason = null)
  {
    if (this.Buffs != null && this.Buffs.IsBuffActive(Buffs.BuffsTypes.GodMode) || this.Abilities != null && this.Abilities.IsNowUsedAbility(Abilities.eType.Invulnerability) || (this.MonsterStatus == Monster.eMonsterStatus.Death || attacker != null && attacker.MonsterStatus == Monster.eMonsterStatus.Death))
      return;
    // The death check below reads the health after SetHealth has clamped it.
    this.SetHealth(this.GetHealth() - damage);
    // Death and kill events fire only while the game status is Game; outside it, health can reach
    // zero silently.
    if (this.GetHealth() <= 0f && GameManager.Link.GetGameStatus() == GameManager.eGameStatus.Game)
    {
      if (attacker != null)
      {
        DelegatesManager.OnMonsterDeath(this, attacker);
        if (DelegatesManager.OnMonsterKillMonster != null)
          DelegatesManager.OnMonsterKillMonster(attacker, this);
      }
      else
        DelegatesManager.OnMonsterDeath(this, damageReason);
    }
    // The cast truncates, so 12.9 damage is reported as 12.
    DelegatesManager.OnMonsterTakeDamage(this, attacker, (int) damage);
  }

  public void SetHealth(float newHealth)
  {
    // Skips healing while already at maximum, and skips any change while health is at or below
    // zero and stays there. Example: with max 100, health 50 and a new value of 120, the value is
    // capped to 100.
    if (newHealth > this.GetHealth() && this.GetHealth() >= this.GetMaxHealth() || this.GetHealth() <= 0f && newHealth <= 0f)
      return;
    if (newHealth < this.GetMaxHealth())
      this.Health = newHealth;
    else
      this.Health = this.GetMaxHealth();
    this.StatusBar.UpdateHealth(this.Health, this.GetMaxHealth());
  }

  public void AddHealth(float addHealth)
  {
    // Health is raised first, then SetHealth caps it: health 90, max 100, add 20 gives 110, then
    // 100.
    this.Health += addHealth;
    this.SetHealth(this.Health);
  }

  public void Freeze(float freezeTime = float.MaxValue)
  {
    this.animationController.ResetAnimation();
    // With the default float.MaxValue, the countdown never gets low enough to end the freeze, so
    // it lasts until UnFreeze is called.
    this.FreezeTime = freezeTime;
    this.MonsterFreeze = FreezeStatus.StatusType.Freezed;
  }

  public void UnFreeze()
  {
    this.animationController.ResetAnimation();
    this.FreezeTime = 0.0f;
    // Only rotation stays locked after thawing.
    this.rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
    this.MonsterFreeze = FreezeStatus.StatusType.UnFreezed;
    if (DelegatesManager.OnMonsterUnFreezed == null)
      return;
    DelegatesManager.OnMonsterUnFreezed(this);
  }

  public void BaseUpdate()
  {
    if (this.MonsterFreeze == FreezeStatus.StatusType.Freezed)
    {
      // The freeze ends once less than 0.2 s remains, so a 1.0 s freeze lasts about 0.8 s.
      if (this.FreezeTime < 0.2f)
        this.UnFreeze();
      else
        this.FreezeTime -= Time.deltaTime;
    }
    if (this.Abilities == null)
      return;
    this.Abilities.Update();
  }

  public virtual float GetMaxHealthFromImprove()
  {
    // The sum is rounded to a whole number before it is returned as a float.
    return Mathf.RoundToInt(RemoteSettingsMonster.Link.GetBasicMaxHealth() + this.ImproveParam.GetImproveValue(ImproveParams.ImproveParamTypes.MaxHealth, -999f, 0));
  }

  public float GetDamageFromImprove()
  {
    float num = RemoteSettingsMonster.Link.GetBasicDamage() + this.ImproveParam.GetImproveValue(ImproveParams.ImproveParamTypes.Damage, -999f, 0);
    // The buff and the ability multiply separately: with base 10 and a coefficient of 1.5, both
    // together give 22.5.
    if (this.Buffs != null && this.Buffs.IsBuffActive(Buffs.BuffsTypes.IncDamage))
      num *= this.Abilities.StrengtheningCoef;
    if (this.Abilities != null && this.Abilities.IsNowUsedAbility(Abilities.eType.Strengthening))
      num *= this.Abilities.StrengtheningCoef;
    return num;
  }

  public float GetSpeedFromImprove()
  {
    // As with damage, the buff and the ability each multiply the speed, so with both active the
    // coefficient applies twice.
    float num = RemoteSettingsMonster.Link.GetBasicSpeed() + this.ImproveParam.GetImproveValue(ImproveParams.ImproveParamTypes.Speed, -999f, 0);
    if (this.Buffs != null && this.Buffs.IsBuffActive(Buffs.BuffsTypes.IncSpeed))
      num *= this.Abilities.AccelerationCoef;
    if (this.Abilities != null && this.Abilities.IsNowUsedAbility(Abilities.eType.Acceleration))
      num *= this.Abilities.AccelerationCoef;
    return num;
  }

  public float GetSpeedIncreaceCoef()
  {
    // A result of 1 means no gain over the basic speed.
    return this.GetSpeedFromImprove() / RemoteSettingsMonster.Link.GetBasicSpeed();
  }

  public void OnCollStay(GameObject coll)
  {
    // The sound cooldown counts down on every contact call, even while the bite timer is still
    // running.
    if (this._delaySoundDamage > 0f)
      this._delaySoundDamage -= Time.deltaTime;
    if (this.DamageTimerDelay > 0f)
    {
      this.DamageTimerDelay -= Time.deltaTime;
    }
    else
    {
      // Only objects tagged Enemy bite; anything else only advances the timers.
      if (this.gameObject.tag != "Enemy")
        return;
      Enemy _this = (Enemy) this;
      if (coll.tag == "Player")
      {
        MonstersFighting.PlayerWithEnemy(_this.linkToPlayer, _this);
        // After biting the player, the next bite waits for the remote bite frequency.
        this.DamageTimerDelay = RemoteSettingsMonster.Link.GetEnemyBitesFrequency();
        if (this._delaySoundDamage <= 0f)
        {
          AudioManager.Link.playMonsterAttack();
          this._delaySoundDamage = AudioManager.Link.sourceSound.clip.length;
        }
      }
      if (!(coll.tag == "Enemy"))
        return;
      Enemy component = coll.GetComponent<Enemy>();
      if (component != null)
        MonstersFighting.EnemyWithEnemy(_this, component);
      // After contact with another enemy, the wait is a fixed 0.8 s.
      this.DamageTimerDelay = 0.8f;
    }
  }

  public string GetDamageReason()
  {
    return "Enemies have got you";
  }

  public string GetDamagerName()
  {
    return "Enemy";
  }

  public void HideSkin()
  {
    // Only body and limb meshes are cleared; the Misc renderer keeps its mesh.
    this.Skin.Body.sharedMesh = null;
    this.Skin.ForeLimbs.sharedMesh = null;
    this.Skin.HindLimbs.sharedMesh = null;
  }

  public Vector3 GetPosition()
  {
    // Local position of the body transform, not its world position.
    return this.bodyTransform.localPosition;
  }

  public GameObject GetGameObject()
  {
    return this.gameObject;
  }

  public Rigidbody GetRigidbody()
  {
    return this.rigidBody;
  }

  public IAnimationController GetAnimationController()
  {
    return this.animationController;
  }

  public Transform GetTransform()
  {
    return this.bodyTransform;
  }

  public bool IsCanMove()
  {
    // Moving needs the monster to be both alive and unfrozen.
    return this.MonsterFreeze != FreezeStatus.StatusType.Freezed && this.MonsterStatus == Monster.eMonsterStatus.Alive;
  }

  public StandartPhysics.Motion GetMotionSystem()
  {
    return this.MotionSystem;
  }

  public override bool Equals(object obj)
  {
    Monster monster = obj as Monster;
    // Two monsters are equal only when they share the same GameObject; a missing GameObject or a
    // non-Monster argument gives false.
    if (monster == null || this.gameObject == null)
      return false;
    return object.ReferenceEquals(this.gameObject, monster.gameObject);
  }

  public enum eMonsterStatus
  {
    Alive,
    PreDeath,
    Death,
  }
}
