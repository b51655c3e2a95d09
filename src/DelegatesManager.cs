/*
 * Acts as a global event hub made of static delegate fields. Senders invoke a field directly and
 * listeners attach with += or -=. Because the fields are static, they belong to no instance and
 * keep their subscribers across scene loads until those subscribers detach. Most fields start as
 * an empty lambda, so invoking them with no listeners does not throw. The fields without an
 * initializer stay null until someone subscribes.
 */
using UnityEngine;


public class DelegatesManager : MonoBehaviour
{
    public delegate void D_FreezeAllEnemy();
    public delegate void D_UnFreezeMonster(Monster monster);
    /// <summary>
    /// Neither of these has an initializer, so invoking one before anyone subscribes throws a
    /// NullReferenceException.
    /// </summary>
    public static D_FreezeAllEnemy OnEnemyFreeze;
    public static D_UnFreezeMonster OnMonsterUnFreezed;

        
              
    public delegate void D_OnPlayerReceivedAchievement(Achievement.eType Achiev, int level);
    public delegate void D_OnAchievementDataChanged(Achievement.eType Achiev);

    public delegate void D_OnMonsterDeath(Monster monster, IDamageReason killer);
    /// <summary>
    /// This field starts as null, unlike the fields from OnPlayerReceivedAchievement onward.
    /// </summary>
    public static D_OnMonsterDeath OnMonsterDeath;

    public delegate void D_OnMonsterKillMonster(Monster attacker, Monster victim);
    /// <summary>
    /// This field also starts as null.
    /// </summary>
    public static D_OnMonsterKillMonster OnMonsterKillMonster;

    public delegate void D_OnPlayerBoughtSkinElement(MonsterSkinElement element);

    public delegate void D_VoidAndWithoutParams();

    public delegate void D_OnMonsterEatFood(Monster monster, Food food);

    public delegate void D_OnMonsterWalkingEat(Monster monster, WalkingFood.WalkingFood food);

    public delegate void D_VoidAndIntParam(int value);

    public delegate void D_OnPlayerWinInGameMode(GameMode.eGameMode mode);

    public delegate void D_OnPlayerImproveMonsterParams(ImproveParams.ImproveParamTypes type);

    public delegate void D_OnVoidWithMonsterParam(Monster monster);

    public delegate void D_OnMonsterTakeDamage(Monster victim, Monster attacker, int damage);

    public delegate void D_OnPlayerExchangeCurrency(int dna, int lvlpoints);

    public delegate void D_OnPlayerReceivedLootbox(LootboxManager.eType lootType);
    public delegate void D_OnPlayerReceivedRank(int rankID);

    public delegate void D_VoidAndStringParam(string value);

    public delegate void D_OnMonsterRegenHP(Monster monster, int regenHP);
    public delegate void D_OnPlayerCompletedTask(Game.ActualTask task);

    /// <summary>
    /// Each empty lambda keeps the field non-null, so it can be invoked directly. Assigning with =
    /// instead of += would replace every existing subscriber.
    /// </summary>
    public static D_OnPlayerReceivedAchievement OnPlayerReceivedAchievement = (Achiev, level) => { };
    /// <summary>
    /// AchievementsManager.GrabAchievementBonus invokes this once for each level whose bonus it
    /// pays out.
    /// </summary>
    public static D_OnAchievementDataChanged OnAchievementDataChanged = (Achiev) => { };
    public static D_OnPlayerBoughtSkinElement OnPlayerBoughtSkinElement = (element) => { };
    public static D_VoidAndWithoutParams OnPlayerCompletedQuest = () => { };
    public static D_VoidAndWithoutParams OnPlayerEatFood = () => { };
    public static D_OnMonsterEatFood OnMonsterEatFood = (monster, food) => { };
    public static D_OnMonsterWalkingEat OnMonsterEatWalkingFood = (monster, food) => { };
    public static D_VoidAndIntParam OnPlayerBoughtInAppPurchase = (value) => { };
    public static D_VoidAndWithoutParams OnPlayerWatchedRewardedVideo = () => { };
    public static D_OnPlayerWinInGameMode OnPlayerWinInGameMode = (mode) => { };

    public static D_OnPlayerImproveMonsterParams OnPlayerImproveMonsterParams = (type) => { };
    public static D_VoidAndWithoutParams OnPlayerUseAbility = () => { };
    public static D_VoidAndWithoutParams OnPlayerTakeBuffBonus = () => { };
    public static D_OnVoidWithMonsterParam OnMonsterTakeBuffRock = (monster) => { };
    public static D_VoidAndWithoutParams OnPlayerOpenedBonusChest = () => { };
    public static D_OnMonsterTakeDamage OnMonsterTakeDamage = (victim, attacker, damage) => { };
    public static D_VoidAndWithoutParams OnPlayerRecovered = () => { };
    public static D_OnPlayerExchangeCurrency OnPlayerExchangeCurrency = (dna, lvlpoints) => { };
    public static D_OnPlayerReceivedLootbox OnPlayerReceivedLootbox = (lootType) => { };
    public static D_VoidAndWithoutParams OnLootboxIconPulsed = () => { };
    public static D_VoidAndStringParam OnPulseUIElement=(value) => { };
    public static D_OnVoidWithMonsterParam OnMonsterEnterOnCemetery = (monster) => { };
    public static D_OnVoidWithMonsterParam OnMonsterExitFromCemetery = (monster) => { };
    public static D_OnMonsterRegenHP OnMonsterRegenerationHP = (monster,regenHP) => { };
    /// <summary>
    /// ActualTask here is only the lambda's parameter name.
    /// </summary>
    public static D_OnPlayerCompletedTask OnPlayerCompletedTask = (ActualTask) => { };
    public static D_OnPlayerReceivedRank OnPlayerReceivedRank = (rankID) => { };
    /// <summary>
    /// Having no initializer, this field is null until a listener subscribes.
    /// </summary>
    public static D_VoidAndWithoutParams OnNewGameStarted ;




}
