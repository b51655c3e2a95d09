/*
 * Turns game events into achievement progress for the object tagged "Player". OnEnable subscribes
 * handlers to DelegatesManager events and OnDisable removes the same set; each handler forwards to
 * AddProgress or SetProgress on _player.AchievementData. Update polls the two counters that have
 * no event: session time in Survive mode for Stoic and distance travelled for Rambler. Start and
 * OnLevelWasLoaded look up _player, and Start also updates the daily visit streak.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsDelivery : MonoBehaviour 
{
    /// <summary>
    /// Found by tag; every handler dereferences it.
    /// </summary>
    private Player _player;

    void Start () 
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        Achiev_Follower();
    }

    private void Achiev_Follower()
    {
        
        // Dates are compared as short date strings in the current culture.
        string todayDate = System.DateTime.Now.ToShortDateString();
        string yesterdayDate = System.DateTime.Now.AddDays(-1).ToShortDateString();

        string loadDate = PlayerPrefs.GetString("LastDateOnline");
        
        // A last visit yesterday adds 1. An older stored date resets the streak to 1. Today's date
        // or no stored date leaves it unchanged. Today's date is then stored in every case.
        if(loadDate.Equals(yesterdayDate))
        {
            _player.AchievementData.AddProgress(Achievement.eType.Follower, 1);
        }
        else if(loadDate.Length > 0 && !loadDate.Equals(todayDate))
        {
            _player.AchievementData.SetProgress(Achievement.eType.Follower, 1);
        }
        
        PlayerPrefs.SetString("LastDateOnline", todayDate);
    }

    private void Achiev_Exterminator()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Exterminator, 1);
    }

    private void Achiev_Goliath(int playerLevel, int enemyLevel)
    {
        // Records how far the player's level exceeds the victim's, e.g. player 7 and victim 4 give
        // 3. The value is stored only if it is larger than the current progress.
        int multiplyer = playerLevel - enemyLevel;
        if(multiplyer <= 0)
        {
            return;
        }
        if(_player.AchievementData.GetProgress(Achievement.eType.Goliath) < multiplyer)
        {
            _player.AchievementData.SetProgress(Achievement.eType.Goliath, multiplyer);
        }
    }

    private void Achiev_David(int playerLevel, int enemyLevel)
    {
        // The reverse of Goliath: records how far the victim's level exceeds the player's, again
        // only when that raises the progress.
        int multiplyer = enemyLevel - playerLevel;
        if(multiplyer <= 0)
        {
            return;
        }
        if(_player.AchievementData.GetProgress(Achievement.eType.David) < multiplyer)
        {
            _player.AchievementData.SetProgress(Achievement.eType.David, multiplyer);
        }
    }

    private void OnMonsterKillMonster(Monster attacker, Monster victim)
    {
        // Compares references, so kills by any other monster are ignored.
        if(attacker != _player)
        {
            return;
        }

        Achiev_Exterminator();
        Achiev_David(attacker.Level, victim.Level);
        Achiev_Goliath(attacker.Level, victim.Level);

    }

    private void Achiev_Executor()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Executor, 1);
    }

    private void Achiev_Devourer()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Devourer, 1);
    }

    private void Achiev_VictimOfWorm()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Victim_of_worm, 1);
    }

    private void Achiev_VictimOfBall()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Victim_of_ball, 1);
    }

    private void Achiev_VictimOfPeers()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Victim_of_peers, 1);
    }

    private void Achiev_OrganicGuru()
    {
        float totalBuyed = MonsterSkin.CountBoughtElements((int)MonsterSkin.eSkinCategory.Organic);
        float maximumCanSell = PrefabsMonsterSkin.CountAvailableToBuy((int)MonsterSkin.eSkinCategory.Organic);
        
        // The total above zero keeps a category with nothing to buy (0 == 0) from counting as
        // complete.
        if(totalBuyed > 0 && totalBuyed == maximumCanSell)
        {
            _player.AchievementData.SetProgress(Achievement.eType.Organic_guru, 1);
        }
    }

    private void Achiev_Fan(int value)
    {
        _player.AchievementData.AddProgress(Achievement.eType.Fan, value);
    }

    private void Achiev_MechanicGuru()
    {
        float totalBuyed = MonsterSkin.CountBoughtElements((int)MonsterSkin.eSkinCategory.Mechanic);
        float maximumCanSell = PrefabsMonsterSkin.CountAvailableToBuy((int)MonsterSkin.eSkinCategory.Mechanic);
        
        if(totalBuyed > 0 && totalBuyed == maximumCanSell)
        {
            _player.AchievementData.SetProgress(Achievement.eType.Techno_guru, 1);
        }
    }

    private void Achiev_Monstercrafter()
    {

        // Sets the progress to a percentage after taking 3 from both counts, e.g. 13 bought of 23
        // gives 10 / 20 * 100 = 50. SetProgress then caps it at MaximumValue.
        float totalBuyed = MonsterSkin.CountBoughtElements() - 3;
        float maximumCanSell = PrefabsMonsterSkin.CountAvailableToBuy() - 3;

        _player.AchievementData.SetProgress(Achievement.eType.Monstercrafter, Mathf.CeilToInt(totalBuyed / maximumCanSell * 100f));
    }

    private void Achiev_Stoic()
    {
        // Counts only while a game is running in Survive mode.
        if(GameManager.Link == null)
        {
            return;
        }
        if(GameMode.Link.GetGameMode() != GameMode.eGameMode.Survive)
        {
            return;
        }
        List<int> levelsArray = AchievementsManager.Link.Achievements[(int)Achievement.eType.Stoic].LevelValue;
        // Compares SessionTime with each threshold multiplied by 60, e.g. LevelValue [5, 10] and
        // SessionTime 620 raise the progress to 5 and then to 10. The progress is only ever
        // raised.
        for(int i = 0; i < levelsArray.Count; i++)
        {
            if(GameManager.Link.SessionTime >= (levelsArray[i] * 60))
            {
                if(_player.AchievementData.GetProgress(Achievement.eType.Stoic) < levelsArray[i])
                {
                    _player.AchievementData.SetProgress(Achievement.eType.Stoic, levelsArray[i]);
                }
            }
        }    
    }

    private void Achiev_Watcher()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Watcher, 1);
    }

    private void Achiev_Virtuoso()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Virtuoso, 1);
    }

    private void Achiev_Mason()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Mason, 1);
    }

    private void Achiev_Rambler()
    {
        // Clearing the flag outside play makes the next play frame start measuring from the
        // current position, so a jump in position between games is not counted.
        if(GameManager.Link == null)
        {
            _RamblerOldPositionSet = false;
            return;
        }

        if(GameManager.Link.GetGameStatus() != GameManager.eGameStatus.Game)
        {
            _RamblerOldPositionSet = false;
            return;
        }

        // The first frame of play starts from where the player stands.
        if(!_RamblerOldPositionSet)
        {
            _RamblerOldPosition = _player.bodyTransform.position;
            _RamblerOldPositionSet = true;
        }

        // Adds this frame's movement to a total kept in PlayerPrefs, so the distance adds up
        // across sessions.
        PlayerPrefs.SetFloat("TraveledDist", PlayerPrefs.GetFloat("TraveledDist") + Vector3.Distance(_RamblerOldPosition, _player.bodyTransform.position));

        // Высчитываем сколько проехал метров. Во сколько таких мелов участков (А не реальных мелах) Переводим в мили
        // Progress counts whole units only, e.g. 2.7 units of OneMileInUnits gives 2.
        int milesInUnits = Mathf.FloorToInt(PlayerPrefs.GetFloat("TraveledDist") / GameConstants.OneMileInUnits);// MillesInUnits - Это растояние в мелах
        // Set, not added, because the total is recomputed from the stored sum each frame.
        _player.AchievementData.SetProgress(Achievement.eType.Rambler, milesInUnits);
        _RamblerOldPosition = _player.bodyTransform.position;
    }

    private Vector3 _RamblerOldPosition = Vector3.zero;
    private bool _RamblerOldPositionSet = false;

    private void Achiev_TreasureHunter()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Treasure_hunter, 1);
    }

    private void Achiev_Masochist(int damage)
    {
        _player.AchievementData.AddProgress(Achievement.eType.Masochist, damage);
    }

    private void Achiev_Sadist(int damage)
    {
        _player.AchievementData.AddProgress(Achievement.eType.Sadist, damage);
    }

    private void Achiev_Undying()
    {
        _player.AchievementData.AddProgress(Achievement.eType.Undying, 1);
    }

    private void Achiev_Trader(int dnacount)
    {
        _player.AchievementData.AddProgress(Achievement.eType.Trader, dnacount);
    }

    private void OnPlayerExchangeCurrency(int dna, int lvlpoints)
    {
        // Only the DNA amount counts toward Trader.
        Achiev_Trader(dna);
    }

    private void OnPlayerImproveMonsterParams(ImproveParams.ImproveParamTypes type)
    {
        // Other parameter types add nothing.
        switch(type)
        {
            case ImproveParams.ImproveParamTypes.Speed: 
                _player.AchievementData.AddProgress(Achievement.eType.Sprinter, 1);
                break;
            case ImproveParams.ImproveParamTypes.MaxHealth:
                _player.AchievementData.AddProgress(Achievement.eType.Athlete, 1);
                break;
            case ImproveParams.ImproveParamTypes.Damage:
                _player.AchievementData.AddProgress(Achievement.eType.Wrestler, 1);
                break;
        }
    }

    private void OnPlayerWinInGameMode(GameMode.eGameMode mode)
    {
        switch(mode)
        {
            case GameMode.eGameMode.Survive:
                _player.AchievementData.AddProgress(Achievement.eType.Pro_survivor, 1);
                break;
            case GameMode.eGameMode.Scavenger:
                _player.AchievementData.AddProgress(Achievement.eType.Pro_scavenger, 1);
                break;
        }
    }

    private void OnPlayerBoughtSkinElement(MonsterSkinElement skinElement)
    {
        // All three purchase achievements are recomputed after each bought skin element.
        Achiev_Monstercrafter();
        Achiev_OrganicGuru();
        Achiev_MechanicGuru();
    }

    private void OnPlayerDeath(Monster monster, IDamageReason killer)
    {
        // Counts only the player's own deaths with a known killer.
        if(monster != _player)
        {
            return;
        }

        if(killer == null)
        {
            return;
        }

        // Killer names must match exactly; a name matching none of the three adds nothing.
        if(killer.GetDamagerName() == "Worm")
        {
            Achiev_VictimOfWorm();
        } 
        if(killer.GetDamagerName() == "Spike Garbage")
        {
            Achiev_VictimOfBall();
        }
        if(killer.GetDamagerName() == "Enemy")
        {
            Achiev_VictimOfPeers();
        }
            
    }

    private void OnMonsterTakeDamage(Monster victim, Monster attacker, int damage)
    {

        // The else branch means one damage event counts toward Masochist or Sadist, not both.
        if(victim == _player)
        {
            Achiev_Masochist(damage);            
        }
        else if(attacker == _player)
        {
            Achiev_Sadist(damage);
        }

    }

    void OnLevelWasLoaded(int level)
    {
        // Looks the player up again so the handlers act on the Player in the newly loaded scene.
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        // Both checks run every frame.
        Achiev_Stoic();
        Achiev_Rambler();
    }

    void OnEnable()
    {
        // Each subscription here is removed in OnDisable; a handler added here without its removal
        // would run twice after the component is enabled again.
        DelegatesManager.OnMonsterKillMonster += OnMonsterKillMonster;
        DelegatesManager.OnPlayerBoughtSkinElement += OnPlayerBoughtSkinElement;
        DelegatesManager.OnPlayerCompletedQuest += Achiev_Executor;
        DelegatesManager.OnPlayerEatFood += Achiev_Devourer;
        DelegatesManager.OnMonsterDeath += OnPlayerDeath;
        DelegatesManager.OnPlayerBoughtInAppPurchase += Achiev_Fan;
        DelegatesManager.OnPlayerWinInGameMode += OnPlayerWinInGameMode;
        DelegatesManager.OnPlayerWatchedRewardedVideo += Achiev_Watcher;
        DelegatesManager.OnPlayerImproveMonsterParams += OnPlayerImproveMonsterParams;
        DelegatesManager.OnPlayerUseAbility += Achiev_Virtuoso;
        DelegatesManager.OnPlayerTakeBuffBonus += Achiev_Mason;
        DelegatesManager.OnPlayerOpenedBonusChest += Achiev_TreasureHunter;
        DelegatesManager.OnMonsterTakeDamage += OnMonsterTakeDamage;
        DelegatesManager.OnPlayerRecovered += Achiev_Undying;
        DelegatesManager.OnPlayerExchangeCurrency += OnPlayerExchangeCurrency;

    }

    void OnDisable()
    {
        DelegatesManager.OnMonsterKillMonster -= OnMonsterKillMonster;
        DelegatesManager.OnPlayerBoughtSkinElement -= OnPlayerBoughtSkinElement;
        DelegatesManager.OnPlayerCompletedQuest -= Achiev_Executor;
        DelegatesManager.OnPlayerEatFood -= Achiev_Devourer;
        DelegatesManager.OnMonsterDeath -= OnPlayerDeath;
        DelegatesManager.OnPlayerBoughtInAppPurchase -= Achiev_Fan;
        DelegatesManager.OnPlayerWinInGameMode -= OnPlayerWinInGameMode;
        DelegatesManager.OnPlayerWatchedRewardedVideo -= Achiev_Watcher;
        DelegatesManager.OnPlayerImproveMonsterParams -= OnPlayerImproveMonsterParams;
        DelegatesManager.OnPlayerUseAbility -= Achiev_Virtuoso;
        DelegatesManager.OnPlayerTakeBuffBonus -= Achiev_Mason;
        DelegatesManager.OnPlayerOpenedBonusChest -= Achiev_TreasureHunter;
        DelegatesManager.OnMonsterTakeDamage -= OnMonsterTakeDamage;
        DelegatesManager.OnPlayerRecovered -= Achiev_Undying;
        DelegatesManager.OnPlayerExchangeCurrency -= OnPlayerExchangeCurrency;
    }
}
