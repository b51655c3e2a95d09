/*
 * GameManager holds the game status and the session clock, and starts or resumes rounds.
 * StartNewGame resets the session time, spawns the player and enemies, and sets status to Game. It
 * then clears the per-round PlayerPrefs keys, so counters start from zero. RecoverGame brings the
 * player back at full health mid-round without resetting the clock or the DNA counters. The clock
 * here advances only in Game status.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public enum eGameStatus {MainMenu, Game, EndGame, Recover};
    private eGameStatus _GameStatus;

    public float SessionTime = 0;
    public Player player;

    public static GameManager Link {
        get;
        private set;
    }

    void Awake() {
        Link = this;
        // The player is looked up by tag in Awake so that other components' Start methods can use
        // it.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        if (player == null) {
            Debug.LogError("Player not found!");
        }
    }

    void Start() {
        this.StartNewGame();
    }

    void Update() {
        if (this.GetGameStatus() == eGameStatus.Game) {
            this.SessionTime += Time.deltaTime;
        }
    }

    public void StartNewGame() {
        Debug.Log("GameManager.StartNewGame===========>");
        this.SessionTime = 0;
        // Max health is set from the skin before Spawn.
        player.SetMaxHealth(player.Skin.GetActualTotalValue((int)ImproveParams.ImproveParamTypes.MaxHealth));
        player.Spawn();
        EnemyManager.Link.SpawnAllEnemy();
        DeathBallManager.Link.DisableAllDeathBallStatus();
        if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Survive) {
            // This death-ball spawn happens only in Survive, after every ball was disabled.
            DeathBallManager.Link.SpawnTwoLastDeathBall();
        }
        SetGameStatus(eGameStatus.Game);

        // PlayerPrefs.GetInt returns 0 for a deleted key, so these deletions reset the round
        // counters.
        PlayerPrefs.DeleteKey("QuestStage");
        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
        PlayerPrefs.DeleteKey("Temp_KillBots");
        PlayerPrefs.DeleteKey("Temp_EatFoods");
        PlayerPrefs.DeleteKey("Temp_EatMonsters");
        if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger) {
            // The Scavenger target depends on the player's level and is later read by
            // ActualNeedMoneyForWinScavengerMode.
            PlayerPrefs.SetInt("Temp_NeedMoneyForWinScav", GameMode.Link.GetNeedMoneyForWinScavengerMode(player.GetPlayerLevel()));
        }
        GameInterfaceDelegates.OnDNAUpdated();
        DelegatesManager.OnNewGameStarted();

        // Tasks are handed out last, after status, counters and listeners are reset.
        Game.RoundTasksManager.Link.GiveNewTasks();
        Game.RoundTasksManager.Link.ResetRoundProgress();
    }

    public void RecoverGame() {
        GI_Menu.Link.HideAllMenu();
        SetGameStatus(eGameStatus.Game);
        this.player.Spawn();
        this.player.SetMaxHealth(this.player.Skin.GetActualTotalValue((int)ImproveParams.ImproveParamTypes.MaxHealth));
        this.player.SetHealth(this.player.GetMaxHealth());
        EnemyManager.Link.SpawnAllEnemy();
        // Only worms, crabs and buff rocks are respawned on recovery.
        TrapsManager.Link.SpawnAllTrap<TrapWorm>(TrapsManager.Link.PoolGigantWorms);
        TrapsManager.Link.SpawnAllTrap<TrapGigantCrab>(TrapsManager.Link.PoolGigantCrab);
        TrapsManager.Link.SpawnAllTrap<TrapBuffRock>(TrapsManager.Link.PoolBuffRocks);
    }

    public void SetGameStatus(eGameStatus status) {
        this._GameStatus = status;
    }

    public eGameStatus GetGameStatus() {
        return this._GameStatus;
    }
}
