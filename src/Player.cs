/*
 * Player-controlled monster that builds its subsystems (abilities, buffs, skin, ranks, perks,
 * saved data) in Start, moves from joystick input each physics step while the game is running, and
 * derives its level from stored experience. Spawn resets position, health, freeze and buffs, then
 * shows the status bar. Death and kill events arrive through DelegatesManager handlers that are
 * added in OnEnable and removed in OnDisable, so a deactivated player stops receiving them.
 */
using UnityEngine;

public class Player : Monster
{
    internal PlayerBuffs PlayerBuffs;   //баффы игрока

    internal PlayerData PlayerData;     //дата игрока

    internal AchievementData AchievementData;   //дата достижений

    internal LootboxData LootboxData;   //лутбокс дата

    // if attack monster
    internal Enemy EnemyThatPursuit;

    public PopupVisualCurrency PopUpCurrency;
    private MonsterEatEffect EatEffect;

    internal Ranks.Ranks Ranks;     //ранг
    internal Perks Perks;
    

    void Awake()
    {

        // BaseAwake runs first; PopUpCurrency stays unassigned when no object is tagged
        // VisualCurrency.
        BaseAwake();

        GameObject vc = GameObject.FindGameObjectWithTag("VisualCurrency");
        if (vc != null)
            PopUpCurrency = vc.GetComponent<PopupVisualCurrency>();
    }



    void Start()
    {

        // Unless the FirstStart preference equals 1, every saved preference is wiped before
        // PlayerData loads its first-start data.
        if (PlayerPrefs.GetInt("FirstStart") != 1)
            PlayerPrefs.DeleteAll();

        bodyTransform = transform;
        rigidBody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        animationController = new MonsterAnimationController(animator);

        Abilities = new Abilities(this);
        ImproveParam = new ImproveParams(this);
        Buffs = new Buffs(this);
        PlayerBuffs = new PlayerBuffs(this);
        Skin = new MonsterSkin(this);
        Ranks = new Ranks.Ranks(this);
        Perks = new Perks(this);

        PlayerData = new PlayerData(this);
        AchievementData = new AchievementData();

        PlayerData.LoadFirstStartData();
        LootboxData = new LootboxData(this);

        // The status bar must exist before Hide and UpdateNickName are called; it starts hidden
        // until Spawn shows it.
        CreateStatusBarUnderMonster();
        StatusBar.Hide();
        isLoaded = true;
        
        StatusBar.UpdateNickName(PlayerPrefs.GetString("Data_Name"));

        Collider = GetComponent<Collider>();
    }


    void FixedUpdate()
    {
        // Movement runs only while a GameManager exists and reports the Game status.
        if (GameManager.Link == null || GameManager.Link.GetGameStatus() != GameManager.eGameStatus.Game)
            return;

        MovePlayer();
    }


    
    void Update()
    {
        BaseUpdate();

        if (Buffs != null)
        {
            Buffs.Update();
        }
    }


    public void Spawn()
    {
        Skin.UpdateSkin();

        // Respawn puts the player at the world origin, and velocity is zeroed further down so no
        // momentum carries over.
        bodyTransform.position = Vector3.zero;

        gameObject.SetActive(true);

        StatusBar.HideIcon();
        SetHealth(GetMaxHealth());

        MonsterStatus = eMonsterStatus.Alive;
        MonsterFreeze = FreezeStatus.StatusType.UnFreezed;
        Buffs.DeActivateAllBuffs();
        StatusBar.Show();

        GameObject healEffect = Helper.GetChildObjectWithTag(bodyTransform, "HealEffect");
        if (healEffect != null)
            healEffect.SetActive(false);

        rigidBody.velocity = Vector3.zero;

        // Level is refreshed so the debug text shows it; each stat line reads improve level, skin
        // impact for the current limbs and body, then the final value.
        GetPlayerLevel();

        StatusBar.UpdateDebug("Level: " + Level +
            "\nDamage: "
            + ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage) + " | " + Skin.GetImpactParam(MonsterSkin.ImpactParams.Damage, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex()) + " | " + GetDamageFromImprove() +
            "\nSpeed: "
            + ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed) + " | " + Skin.GetImpactParam(MonsterSkin.ImpactParams.Speed, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex()) + " | " + GetActualSpeed() +
            "\nHealth: "
             + ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth) + " | " + Skin.GetImpactParam(MonsterSkin.ImpactParams.MaxHealth, Skin.GetForeLimbsIndex(), Skin.GetBodyIndex(), Skin.GetHindLimbsIndex()) + " | " + GetMaxHealth());
    }


    void MovePlayer()
    {
        if (MonsterFreeze == FreezeStatus.StatusType.Freezed)
            return;

        // Horizontal input maps to X and Vertical to Z, with Y fixed at zero.
        Vector3 dir = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), 0.0f, CnControls.CnInputManager.GetAxis("Vertical"));
        Move(dir);

    }



    public int GetPlayerLevel()
    {
        Level = GeneratePlayerLevel();
        return Level;
    }



    /// <summary>
    /// Counts the thresholds passed. Level 0 needs 0, so experience of zero or more gives at least
    /// 1. With a multiplier of 1, levels 1, 2 and 3 need 4, 13 and 28, so 10 experience returns 2.
    /// </summary>
    int GeneratePlayerLevel()
    {
        int level = 0;
        while (PlayerData.GetPlayerExp() >= GetNeedExpForLevel(level))
        {
            level++;
        }
        return level;
    }



    public int GetNeedExpForLevel(int levelID)
    {
        if (levelID < 1)
            return 0;

        float a_level = 4f;
        float X_level = levelID;
        // With a = 4, level 2 gives 4·4 − (2·1/2)·(4 − 2 + 3/3) = 16 − 3 = 13, which is then
        // scaled by NextLevelExpMultiplier and rounded.
        int result = Mathf.RoundToInt((a_level * Mathf.Pow(X_level, 2) - ((X_level * (X_level - 1f)) / 2f) * (a_level - X_level + (((2f * X_level - 1f) / 3f)))) * RemoteSettingsMonster.Link.NextLevelExpMultiplier);
        return result;
    }

    //killer не используется
    public void OnPlayerDeath(Monster monster, IDamageReason killer)
    {
        if (monster != this)
            return;

        // Deactivating the object triggers OnDisable, which unsubscribes these handlers; PlayerBuffs
        // lives on until the player is destroyed.
        MonsterStatus = eMonsterStatus.Death;
        gameObject.SetActive(false);
    }

    public void OnPlayerKillEnemy(Monster attacker, Monster victim)
    {
        if (attacker != this)
            return;

        // Experience depends on the victim and attacker levels, is scaled by the perk boost and
        // rounded; a gained level shows the LVL popup at the player's position.
        int experience = Mathf.RoundToInt(GameConstants.ExpForKillEnemy(victim.Level, attacker.Level) * Perks.GetExpBoostMultiplier());

        //if user get new level to pop-up add level value
        bool IsUpLevel = PlayerData.AddPlayerExp(experience);

        if (PlayerData != null)
        {
            if (IsUpLevel)
            {

                PopUpCurrency.Show(true, Currency.eCurrency.LVL, bodyTransform.position);
            }

        }
    }



    void OnEnable()
    {
        DelegatesManager.OnMonsterDeath += OnPlayerDeath;
        DelegatesManager.OnMonsterKillMonster += OnPlayerKillEnemy;
    }
    void OnDisable()
    {
        DelegatesManager.OnMonsterDeath -= OnPlayerDeath;
        DelegatesManager.OnMonsterKillMonster -= OnPlayerKillEnemy;
    }

    void OnDestroy()
    {
        PlayerBuffs.Destroy();
        Buffs.Destroy();
        ImproveParam.Destroy();
    }

    public void OnDeathFromWorm()
    {
        // Worm deaths raise the shared death event only during play, so they reach OnPlayerDeath
        // like any other death.
        if (GameManager.Link.GetGameStatus() == GameManager.eGameStatus.Game)
        {
            DelegatesManager.OnMonsterDeath(this, new TextDamageReason("蠕虫杀死了你！", "Worm"));
        }
    }

    public override float GetActualSpeed()
    {
        // Scale 1.5, improved speed 4 and perk increment 1 give 1.5·4 + 1 = 7; the perk bonus is
        // not scaled by buffs.
        return Buffs.GetSpeedScaleFactor() * GetSpeedFromImprove() + Perks.GetOnceSpeedInc();
    }

    public override float GetMaxHealthFromImprove()
    {
        // Base health plus the improvement value is rounded first, then the integer perk increment
        // is added.
        int resultMaxHealth = Mathf.RoundToInt(RemoteSettingsMonster.Link.GetBasicMaxHealth() + ImproveParam.GetImproveValue(ImproveParams.ImproveParamTypes.MaxHealth, -999, 0)) + Perks.GetOnceMaxHealthInc();
        Debug.Log(resultMaxHealth);
        return resultMaxHealth;
    }
}
