/*
 * Holds game-wide tuning values and two per-mode lookups as static members; nothing here needs an
 * instance, though the class is a MonoBehaviour. Most values are mutable statics, so any script
 * can change them at runtime, while cameraStandartSpeed is a const compiled into its callers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameConstants : MonoBehaviour {
    public const int cameraStandartSpeed = 5;

    public static int fieldWidth = 95;
    public static int fieldHeight = 95;

    public static bool VisibleParamsAboveMonsters;

    public static int GameMode_CountBot(GameMode.eGameMode gMode) {
        // Classic gives 10 bots, Survive gives 15, and any other mode, such as Scavenger, falls
        // back to 10.
        switch (gMode) {
            case GameMode.eGameMode.Classic:
                return 10;
            case GameMode.eGameMode.Survive:
                return 15;
            default:
                return 10;
        }
    }

    public static int GameMode_CountWorms(GameMode.eGameMode gMode) {
        // Worm counts are 2 for Classic, 4 for Survive and 2 for any other mode.
        switch (gMode) {
            case GameMode.eGameMode.Classic:
                return 2;
            case GameMode.eGameMode.Survive:
                return 4;
            default:
                return 2;
        }
    }


    public static float FreqEnemyFindEnemy = 0.5f;

    public static int DistanceToEnemyAttackOrEscape = 6;
    public static float DistanceToEnemyAttackOrEscape_LevelCoef = 0.08f;

    public static float DistanceToEnemyFindFood = 8;

    public static float DistanceToEnemyPursuitEnemy_LevelCoef = 0.15f;

    public static int DistanceEnemySpawnRegardingPlayer = 7;

    public static float defaultReloadBuffDuration = 30;

    public static int defaultBuffBonusDNA = 50;

    /// <summary>
    /// A player 5 or more levels above the bot gets just botLevel. Otherwise the base 2 × botLevel
    /// is scaled by 10% per level of difference and truncated to int. For a bot at level 10:
    /// against player 8, 20 × 1.2 = 24; against player 14, 20 × 0.6 = 12; against player 15, the
    /// result is 10.
    /// </summary>
    public static int ExpForKillEnemy(int botLevel, int playerLevel) {
        int experience = 1;
        if (playerLevel - botLevel >= 5) experience = botLevel;
        else {
            // Declared float so that the division by 10 keeps fractions.
            float deltaTemp = botLevel - playerLevel;
            experience = (int)((2 * botLevel) * (1 + deltaTemp / 10));
        }
        return experience;
    }

    public static int CurrencyExchangeLVLToDNA = 1000;
    public static int CurrencyExchangeDNAToLVL = 1500;

    public static int FORM_COUNT_CATEGORIES = 2;
    public static int FORM_COUNT_TYPES_IN_CATEGORY = 3;
    public static int FORM_COUNT_ELEMENTS_IN_TYPE = 3;

    public static int MAX_COUNT_MONSTER_FORM = 3;
    public static int MAX_COUNT_MONSTER_TYPE_FORM = 6; // COUNT TYPE FORM * 2

    public static int MAX_COUNT_ORG_MONSTER_MISC = 3; // ORG MAX COUNT MISC
    public static int MAX_COUNT_MEC_MONSTER_MISC = 3; // MEC MAX COUNT MISC

    public static int MAX_COUNT_ABILITIES = 3;

    public static int DurationSurviveMode = 60; // in seconds! 
    public static int DurationScavengerMode = 60; // in seconds!

    public static int ScavengerRecoverTime = 5;

    public static int AddMoneyForQuest = 50;
    public static int RewardForFinishQuest = 200;

    public static int DelayPlayerQuest = 120;

    public static int AdsRewardLimitTime = 60;

    public static int MaxRewardDNAForAds = 1000;
    public static int MaxRewardLVLPointsForAds = 10;

    public static int TimeToHideEndRoundAdsButton = 10;

    public static int OneMileInUnits = 100; // in units

    public static int AppleIDMark = 0;


}
