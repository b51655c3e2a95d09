/*
 * Drives one pooled AI enemy: Start builds its animation, buff, improvement and skin helpers and
 * finds the tagged player, and Spawn reuses the same object by resetting its AI to idle on the
 * NavMesh agent, cycling its active state, placing it near the player and rolling a fresh name,
 * level, stat upgrades, skin, health and size from the player's level and points. Death, freeze
 * and SporeAI behaviour events reach every listener, so each handler first checks that the event
 * concerns this enemy. DecideAboutBehaviour turns the monsters held by the detection area into a
 * weighted choice of fleeing, attacking or idling. Start must run before Spawn, the size logic or
 * the death cleanup, since they use the helpers and player it sets up.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using SporeAI;
using UnityEngine.AI;

/// <summary>
/// The handler is required because Start caches it, and the death, spawn, freeze and decision code
/// read its Agent and detection handlers.
/// </summary>
[RequireComponent(typeof(SporeAI.Handler))]
public class Enemy : Monster, ISporeAIController
{
    /// <summary>
    /// Cached in Start; its Agent is stopped on death, resumed on spawn and has its path reset on
    /// freeze.
    /// </summary>
    SporeAI.Handler _Handler;
    private float findEnemyTimer;
	/// <summary>
	/// Found by the "Player" tag in Start; Spawn refuses to run while it is null, and the level,
	/// size and coefficient comparisons all read it.
	/// </summary>
	[System.NonSerialized] internal Player linkToPlayer;
    /// <summary>
    /// Compared with the starting level in GenerLevelDistrib: indices below it roll levels above
    /// the player's points, the rest roll levels at or below them.
    /// </summary>
    public int EnemyIndexNumber;
    
    AudioSource _AudioSource;
    /// <summary>
    /// Seconds until the next random monster sound; it counts down only while sound is enabled and
    /// is reset to 5 to 15 seconds after each sound.
    /// </summary>
    float _delayRandSound = 5;
    GameObject _SleepEffect;

    
    /// <summary>
    /// Size measured once in Start and passed to SpawnObject for placement.
    /// </summary>
    Vector3 _ColliderRadius;
    /// <summary>
    /// Monster that made the last kill on this enemy; collision with it stays ignored until the
    /// next Spawn restores it, and its presence lets remains be spawned.
    /// </summary>
    Monster _killer;

    public Enemy() {}
    void Start() 
	{
	    // The cached components come first because MonsterAnimationController takes the animator
	    // and the other helpers take this monster.
	    bodyTransform = transform;
	    rigidBody = GetComponent<Rigidbody>();
	    animator = GetComponent<Animator>();
        animationController = new MonsterAnimationController(animator);
        ImproveParam = new ImproveParams(this);
        Buffs = new Buffs(this);
        Skin = new MonsterSkin(this);

        linkToPlayer = GameObject.FindWithTag("Player").GetComponent<Player>();
        if (linkToPlayer == null)
            Debug.LogError("Player not found");

        _AudioSource = GetComponent<AudioSource>();
        CreateStatusBarUnderMonster();
        // Marks the helpers as built so OnDestroy tears down Buffs and ImproveParam only when they
        // exist.
        isLoaded = true;

        _SleepEffect = Helper.GetChildObjectWithTag(bodyTransform, "MonsterSleepEffect");
        if (_SleepEffect == null)
            Debug.LogError("Sleep effect not found");
        _SleepEffect.SetActive(false);

        _ColliderRadius = WorldObjectSpawner.GetObjectRadius(gameObject);
        Collider = GetComponent<Collider>();
        _Handler = GetComponent<SporeAI.Handler>();
    }
    void Awake()
    {
        BaseAwake();
        // Freeze events are bound here and unbound in OnDestroy, so unlike the OnEnable set they
        // stay bound while the enemy is disabled.
        DelegatesManager.OnEnemyFreeze += OnEnemyFreeze;
        DelegatesManager.OnMonsterUnFreezed += OnEnemyUnfreezed;
    }
    void OnDestroy()
    {
        DelegatesManager.OnEnemyFreeze -= OnEnemyFreeze;
        DelegatesManager.OnMonsterUnFreezed -= OnEnemyUnfreezed;
        // Buffs and ImproveParam are made in Start, which an enemy never shown has not run.
        if (isLoaded)
        {
            Buffs.Destroy();
            ImproveParam.Destroy();
        }
    }

    void OnEnemyDeath(Monster monster, IDamageReason killer = null)
    {
        // OnMonsterDeath reaches every active enemy, so only the one that died goes on.
        if (monster != this)
            return;
        
        if (_Handler.Agent.enabled)
        {
            _Handler.Agent.isStopped = true;
        }
        MonsterStatus = eMonsterStatus.Death;
        // A worm kill skips the death animation and respawns at once; OnDeathFromWorm passes
        // exactly this name.
        if (killer != null && killer.GetDamagerName() == "Worm")
        {
            SpawnMonsterAfterDeathAnimation();
        }
        else
        {
            animationController.Death();
        }

        if (killer is Monster) // Если атаковал монстр то игнорировать коллизию убившего
        {
            // Kept so Spawn can re-enable the collision and SpawnMonsterRemainsAfterDeath knows a
            // monster made the kill.
            _killer = (Monster)killer;
            Physics.IgnoreCollision(_killer.Collider.GetComponent<Collider>(), Collider, true);
        }
    }

    void SpawnMonsterAfterDeathAnimation()
    {
        Spawn();
    }

    public void SpawnMonsterRemainsAfterDeath()
    {
        // Remains appear only after a monster kill or while the TakeDamage buff is active, and are
        // spawned with this enemy's level.
        if (_killer != null || Buffs.IsBuffActive(Buffs.BuffsTypes.TakeDamage))
        {
            Vector3 monsterRemainsSpawnPos = transform.position;
            FoodManager.Link.SpawnMonsterRemains(monsterRemainsSpawnPos, Level);
        }
    }

    void Update()
    {
        BaseUpdate();
        EnemyRandomSounds();
    }

    void EnemyRandomSounds()
    {
        // Countdown and playback both stop while the setting is anything but 1, so the timer
        // resumes where it left off once sound is re-enabled.
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            if (_delayRandSound > 0)
            {
                _delayRandSound -= Time.deltaTime;
            }
            else
            {
                _AudioSource.clip = AudioManager.Link.RandomMonsterSounds[Random.Range(0, AudioManager.Link.RandomMonsterSounds.Length)];
                _AudioSource.Play();
                // Next delay is 5 plus a float from 0 to 10, e.g. a roll of 3.2 waits 8.2 seconds.
                _delayRandSound = 5 + Random.Range(0f, 10f);
            }
        }
    }

    internal void OnEatFood(GameObject objFood)
    {
        FoodManager.Link.SpawnStandartFood(objFood);
    }

	internal void Spawn() 
	{
        // Resets the bot to idle on the NavMesh control system first, so a bot switched to
        // standard physics, as a worm catch does, walks on the agent again.
        Delegates.ChangeBotBehaviour.Invoke(this, Handler.BehaviourType.Idle);
        Delegates.ChangeBotControllSystem.Invoke(this, ControlSystem.NavMeshAgent);
        if (_Handler.Agent.enabled)
        {
            _Handler.Agent.isStopped = false;
        }

        if (linkToPlayer == null) 
		{
			Debug.LogError("Enemy don't spawned. Link to player object is null");
			return;
		}

		// Cycling the active state runs OnDisable then OnEnable, rebinding the death and behaviour
		// events and re-registering with BitesManager.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		
	    if (FreezeTime > 100)
	    {
            UnFreeze();
            _SleepEffect.SetActive(false);
        }

        // Placement uses the radius measured in Start and the constant spawn distance from the
        // player.
        SpawnObject(gameObject, _ColliderRadius, GameConstants.DistanceEnemySpawnRegardingPlayer, 5);

        // Random.Range with ints excludes the upper bound, so every index in EnemyNames can be
        // chosen and none past its end.
        int indexRandName = Random.Range(0, EnemyManager.Link.EnemyNames.Count);
        StatusBar.UpdateNickName(EnemyManager.Link.EnemyNames[indexRandName]);


	    // A roll of 0 to 99 picks the level from the weighted table in GenerLevelDistrib; anything
	    // below 1 is raised to 1.
	    int randomInt = Random.Range(0, 100);
        Level = GenerLevelDistrib(randomInt, linkToPlayer.PlayerData.GetReceivedLVLPoints());
	    if (Level < 1)
	    {
	        Level = 1;
	    }

		// Order matters: upgrades and skin read Level, and SetHealth reads the maximum that
		// SetMaxHealth has just stored.
		SetEnemyRandomImprove();
        SetEnemyRandomSkin();
		SetMaxHealth(GetMaxHealthFromImprove());
		// Starts between half and just under full health, e.g. a maximum of 100 gives 50 plus 0 to
		// 49, so 50 to 99.
		SetHealth(GetMaxHealth() / 2 + Random.Range(0,(int)GetMaxHealth() / 2));
        SetEnemyFormSize();
        StatusBar.HideIcon();
        MonsterStatus = eMonsterStatus.Alive;
        if (_killer != null)
        {
            // Restores the collision turned off when the previous killer struck, before the
            // reference is dropped.
            Physics.IgnoreCollision(_killer.Collider.GetComponent<Collider>(), Collider, false);
        }
        _killer = null;
        Buffs.DeActivateAllBuffs();

        GameObject healEffect = Helper.GetChildObjectWithTag(bodyTransform, "HealEffect");
        if (healEffect != null) healEffect.SetActive(false);

        rigidBody.velocity = Vector3.zero;

        if (GameConstants.VisibleParamsAboveMonsters)
        {
            // Each line shows the stat's upgrade level, its skin impact and the resulting value.
            StatusBar.UpdateDebug(
                $"Level: {Level}" + "\n" + 
                $"Damage: {ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage)} | {Skin.GetImpactParam(MonsterSkin.ImpactParams.Damage, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex())} | {GetDamageFromImprove() * GetOlderBotDamageCoef()}" + "\n" + 
                $"Speed: {ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed)} | {Skin.GetImpactParam(MonsterSkin.ImpactParams.Speed, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex())} | {GetActualSpeed()}"+ "\n" + 
                $"Health: {ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth)} | {Skin.GetImpactParam(MonsterSkin.ImpactParams.MaxHealth, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex())} | {GetMaxHealth()}"
            );
            StatusBar.DebugSize(this.transform.localScale);
        }
	}

    void SetEnemyRandomImprove()
	{
        // Level acts as a point budget spent on random one-step upgrades after all three are reset
        // to zero.
        int improveParam =  Level;
        ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Damage, 0);
        ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth, 0);
        ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Speed, 0);

        List<int> distrib = new List<int> { 33, 33, 33 };
        while (improveParam > 0)
		{
			// Equal weights pick damage, health or speed; damage and health are bought only when
			// the remaining points cover their current cost, otherwise the roll falls to speed.
			int randImproveIndex = Helper.RandomDistrib.GetRandomElementIndex(distrib);
		    if (randImproveIndex == 0 && improveParam  >= ImproveParam.GetImproveParamCost(ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage)))
		    {
		        improveParam -= ImproveParam.GetImproveParamCost(ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage));
                ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Damage, ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage) + 1); 
		    }    
		    else if (randImproveIndex == 1 && improveParam >= ImproveParam.GetImproveParamCost(ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth)))
		    {
                improveParam -= ImproveParam.GetImproveParamCost(ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth));
                ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth, ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth) + 1); 
		   
			}
			else
			{
                // Speed is bought with no cost check, so the budget can drop below zero, which
                // ends the loop.
                improveParam -= ImproveParam.GetImproveParamCost(ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed));
                ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Speed, ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed) + 1);
		    }
            
        }
	}

    void SetEnemyRandomSkin()
    {
        // Each part is drawn for this enemy's level, so Level must be set first.
        ActiveMonsterSkinElement body = EnemyForms.Link.GetRandomFormPart(MonsterSkin.eSkinElement.Body, this.Level);
        ActiveMonsterSkinElement foreLimbs = EnemyForms.Link.GetRandomFormPart(MonsterSkin.eSkinElement.ForeLimbs, this.Level);
        ActiveMonsterSkinElement hindLimb = EnemyForms.Link.GetRandomFormPart(MonsterSkin.eSkinElement.HindLimbs, this.Level);
        Skin.PutOnBody(body.SkinCategory, body.SkinType, body.SkinIndex);
        Skin.PutOnForeLimbs(foreLimbs.SkinCategory, foreLimbs.SkinType, foreLimbs.SkinIndex);
        Skin.PutOnHindLimbs(hindLimb.SkinCategory, hindLimb.SkinType, hindLimb.SkinIndex);
    }

    public void HideEnemySkin()
    {
        HideSkin();
    }

    void SetEnemyFormSize()
    {
        bodyTransform.gameObject.SetActive(true);
        // Size starts from the player's x scale and scales by the level gap: with the player at
        // 10, level 13 and up gets 1.3 times, 12 gets 1.15, 10 or 11 stay equal, 8 or 9 get 0.9, 4
        // to 7 get 0.8, 1 to 3 get 0.7.
        float playerSize = linkToPlayer.bodyTransform.localScale.x;
        if (Level - linkToPlayer.Level >= 3)
        {
            playerSize = playerSize *1.3f;
        }
        else if (Level - linkToPlayer.Level >= 2)
        {
            playerSize = playerSize * 1.15f;
        }
        else if (linkToPlayer.Level - Level >= 7)
        {
            playerSize = playerSize * 0.7f;
        }
        else if (linkToPlayer.Level - Level >= 3)
        {
            playerSize = playerSize * 0.8f;
        }
        else if (linkToPlayer.Level - Level >= 1)
        {
            playerSize = playerSize * 0.9f;
        }
        
        bodyTransform.localScale = new Vector3(playerSize, playerSize, playerSize);
    }

    private int GenerLevelDistrib(int changeSetLevel, int playerReceiveLVLPoints)
    {
	    // Highest possible level is floor(1.2 × points + 2), e.g. 5 points give 8.
	    int maxLvlMonster = Mathf.FloorToInt(1.2f * playerReceiveLVLPoints + 2);

	    int startingMonsterLVL = 2;
	    // The starting level is the player's level category held within 2 to 6, plus 4 in Survive
	    // mode.
	    int categoryFromMonsterLvl = EnemyForms.Link.GetMonsterCategoryFromLevel(linkToPlayer.Level);
	    if (categoryFromMonsterLvl >= 2)
	    {
	        startingMonsterLVL = categoryFromMonsterLvl;
	    }
	    if (categoryFromMonsterLvl > 6)
	    {
	        startingMonsterLVL = 6;
	    }
	    if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Survive)
	    {
	        startingMonsterLVL += 4;
	    }
        // Enemies with a low index roll above the player's points, the rest at or below them.
        if (EnemyIndexNumber < startingMonsterLVL)
	    {
	        int levelWeight = 0;
	        // Weights are odd numbers over (max - points)^2, an int divided by a float, so they
	        // sum to about 100 and favour the lowest level: with 5 points and max 8, level 8 gets
	        // 11, 7 gets 33, 6 gets 56, so rolls 0-11, 12-44 and 45-99 give 8, 7 and 6.
	        for (int i = maxLvlMonster; i>= playerReceiveLVLPoints + 1; i--)
	        {
	            levelWeight += Mathf.RoundToInt(((2 * maxLvlMonster - 2 * i + 1) / Mathf.Pow(maxLvlMonster - playerReceiveLVLPoints, 2)) * 100);
	            if (changeSetLevel <= levelWeight)
	            {
	                return i;
	            }
	        }
	        return maxLvlMonster;
	    }
	    else
	    {
	        int levelWeight = 0;
	        for (int i = 0; i <= playerReceiveLVLPoints; i++)
	        {
	            // Weights favour the top: with 5 points the steps are -4, 4, 12, 20, 28, 36, so
	            // roll 0 gives 1, 1-12 gives 2, 13-32 gives 3, 33-60 gives 4, 61-96 gives 5, and
	            // 97-99 fall through to return 5.
	            levelWeight += Mathf.RoundToInt(((2 * i - 1) / Mathf.Pow(playerReceiveLVLPoints, 2)) * 100);
	            if (changeSetLevel <= levelWeight)
	            {
	                return i;
	            }
        }
	        return playerReceiveLVLPoints;
	    }
    }

    /// <summary>
    /// Death and behaviour events are bound only while active, so disabled pooled enemies never
    /// react to them; an active bot is also one the player can bite (BitesManager).
    /// </summary>
    void OnEnable()
    {
        DelegatesManager.OnMonsterDeath += OnEnemyDeath;
        Delegates.Behaviour_DetectedEnemyInDetectionZone += DecideAboutBehaviour;
        Delegates.Behaviour_OnEnemyDeath += DecideAboutBehaviour;
        Delegates.Behaviour_OnEnemyLeftFollowZone += DecideAboutBehaviour;
        Delegates.Behaviour_OnWalkingFoodDeath += DecideAboutBehaviour;
        Delegates.Behaviour_OnWalkingFoodLeftFollowZone += DecideAboutBehaviour;
        if (BitesManager.Link != null)
            BitesManager.Link.AddEnemy(this);
    }

    void OnDisable()
    {
        DelegatesManager.OnMonsterDeath -= OnEnemyDeath;
        Delegates.Behaviour_DetectedEnemyInDetectionZone -= DecideAboutBehaviour;
        Delegates.Behaviour_OnEnemyDeath -= DecideAboutBehaviour;
        Delegates.Behaviour_OnEnemyLeftFollowZone -= DecideAboutBehaviour;
        Delegates.Behaviour_OnWalkingFoodDeath -= DecideAboutBehaviour;
        Delegates.Behaviour_OnWalkingFoodLeftFollowZone -= DecideAboutBehaviour;
        if (BitesManager.Link != null)
            BitesManager.Link.DeleteEnemy(this);
    }

    void OnEnemyFreeze()
    {
        // Broadcast without a target, so every bound enemy freezes, shows the sleep effect and
        // drops its current path.
        Freeze(30);
        _SleepEffect.SetActive(true);
        if (_Handler.Agent != null && _Handler.Agent.enabled)
        {
            _Handler.Agent.ResetPath();
        }
    }

    void OnEnemyUnfreezed(Monster monster)
    {
        // The unfreeze event names one monster, so only that one hides its sleep effect.
        if (monster != this)
            return;

        _SleepEffect.SetActive(false);
    }

    public void OnDeathFromWorm()
    {
        // Goes through the death handler with the name "Worm", which takes the immediate respawn
        // branch.
        OnEnemyDeath( this, new TextDamageReason("蠕虫杀死了你！", "Worm"));
    }

    void OnCollisionStay(Collision other)
    {
        // Passes the touching object to the shared monster handler on each physics step while in
        // contact.
        OnCollStay(other.collider.gameObject);
    }

    /// <summary>
    /// Health below 30% always gives false; from 70% a roll of 0-70 gives true, from 40% to 70% a roll
    /// of 0-30; anything else gives false.
    /// </summary>
    public bool IsBotVisitOnCemetery()
    {
        // Uses the overridden GetMaxHealth, so the older-bot coefficient lowers the ratio;
        // Random.Range(0, 100) yields 0 to 99, so the rolls pass with 71 and 31 chances in 100.
        float healthRatio = Health / GetMaxHealth();
        if (healthRatio < 0.3f) // if monster have a low health
        {
            return false;
            
        }
        if (healthRatio >= 0.7f && Random.Range(0, 100) <= 70)
        {
            return true;
        }

        if (healthRatio >= 0.4f && healthRatio <= 0.7 && Random.Range(0, 100) <= 30)
        {
            return true;
        }

        return false;
    }
    public void DecideAboutBehaviour(ISporeAIController controller)
    {
        // Behaviour events go to every enemy; only the controller they name reacts.
        if (!this.gameObject.Equals(controller.GetTransform().gameObject))
            return;

        // With nothing detected the bot idles.
        if (_Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone.Count < 1)
        {
            Delegates.ChangeBotBehaviour.Invoke(this, Handler.BehaviourType.Idle);
            return;
        }

        // Enemies the roll chose to pass over are kept here so the next pass takes the next
        // nearest one.
        List<Monster> alreadySelectedEnemies = new List<Monster>();
        bool isBehaviourChosen = false;
        do
        {
            Monster possibleEnemy = null;
            float minDistance = 999;
            // Finds the nearest detected enemy not yet passed over; 999 is the starting minimum
            // distance.
            foreach (var enemy in _Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone)
            {
                if (!Helper.ListHelp.IsHasElementInList(alreadySelectedEnemies, enemy))
                {
                    var distance = Vector3.Distance(GetTransform().position, enemy.bodyTransform.position);
                    if (distance < minDistance)
                    {
                        possibleEnemy = enemy;
                        minDistance = distance;
                    }
                }
            }

            if (possibleEnemy != null)
            {
                if (possibleEnemy is Player)
                {
                    ((Player)possibleEnemy).GetPlayerLevel();
                }

                int percentRun;
                int percentAttack;
                int percentIdle;
                // A much stronger target has Level at least 1.2 × own level + 3, e.g. 9 or more
                // for a level 5 bot; the run, attack and idle weights depend on that and on
                // whether the bot is idling, already following, or neither.
                if (_Handler.IdleBehaviourHandler.IsIdleBehaviour)
                {
                    if (possibleEnemy.Level >= 1.2 * Level + 3)
                    {
                        percentRun = 70;
                        percentAttack = 20;
                        percentIdle = 10;
                    }
                    else
                    {
                        percentRun = 10;
                        percentAttack = 80;
                        percentIdle = 10;
                    }
                }
                else if (_Handler.FollowHandler.IsAlreadyFollow())
                {
                    if (possibleEnemy.Level >= 1.2 * Level + 3)
                    {
                        percentRun = 60;
                        percentAttack = 10;
                        percentIdle = 30;
                    }
                    else
                    {
                        percentRun = 10;
                        percentAttack = 30;
                        percentIdle = 60;
                    }
                }
                else
                {
                    if (possibleEnemy.Level >= 1.2 * Level + 3)
                    {
                        percentRun = 60;
                        percentAttack = 10;
                        percentIdle = 30;
                    }
                    else
                    {
                        percentRun = 50;
                        percentAttack = 20;
                        percentIdle = 30;
                    }
                }

                var elementWeights = new List<int> {percentRun, percentAttack, percentIdle};
                int id = Helper.RandomDistrib.GetRandomElementIndex(elementWeights);
                // Index 0 runs from and 1 attacks the chosen enemy; 2 passes over it and the loop
                // tries the next nearest.
                switch (id)
                {
                    case 0:
                        Delegates.ChangeBotBehaviour.Invoke(this, Handler.BehaviourType.RunAway, possibleEnemy);
                        isBehaviourChosen = true;
                        break;
                    case 1:
                        Delegates.ChangeBotBehaviour.Invoke(this, Handler.BehaviourType.Attack, possibleEnemy);
                        isBehaviourChosen = true;
                        break;
                    case 2:
                        alreadySelectedEnemies.Add(possibleEnemy);
                        break;
                }
            }
        } while (!isBehaviourChosen && alreadySelectedEnemies.Count < _Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone.Count);
        
        // When every detected enemy has been passed over, the bot falls back to idle.
        if (!isBehaviourChosen && alreadySelectedEnemies.Count >= _Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone.Count)
        {
            Delegates.ChangeBotBehaviour.Invoke(this, Handler.BehaviourType.Idle);
        }
    }

    public override float GetMaxHealth()
    {
        // Health reads through this override include the older-bot coefficient, while the stored
        // MaxHealth does not.
        return MaxHealth * GetOlderBotMaxHealthCoef();
    }

    internal float GetOlderBotDamageCoef()
    {
        // Above the player's level the ratio of levels is used, capped at 1.2: level 6 against 5
        // gives 1.2, level 11 against 10 gives 1.1, equal or lower gives 1.
        if (Level > linkToPlayer.Level)
        {
            float coefDamage = (float)Level / (float)linkToPlayer.Level;
            if (coefDamage > 1.2f)
                coefDamage = 1.2f;
            return coefDamage;
        }
        return 1;
    }

    internal float GetOlderBotMaxHealthCoef()
    {
        // Same rule as the damage coefficient.
        if (Level > linkToPlayer.Level)
        {
            float coef = (float)Level / (float)linkToPlayer.Level;
            if (coef > 1.2f)
                coef = 1.2f;
            return coef;
        }
        return 1;
    }

    /// <summary>
    /// Groups an enemy's object, transform and controller.
    /// </summary>
    internal struct structEnemy
    {
        internal GameObject enemyObj;
        internal Transform enemyTrs;
        internal Enemy enemyController;
    }
}
