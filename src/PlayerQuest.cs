/*
 * Runs a quest whose progress lives in the PlayerPrefs key "QuestStage". At stage 0 three starting
 * platforms are placed; eating one calls OnPlayerEatQuestPlatform, which raises the stage and
 * spawns the next platform from PoolQuestPlatforms. Reaching stage 5 pays the reward, clears the
 * key and starts a countdown, and Update restarts the quest at stage 0 once it runs out. While a
 * stage is above zero, Update points PlayerArrow at the current quest platform. A new game resets
 * the countdown and respawns stage 0.
 */
using UnityEngine;

public class PlayerQuest : WorldObjectSpawner
{

    public GameObject PlayerArrow;
    public GameObject[] PoolFirstPlatforms;
    public GameObject[] PoolQuestPlatforms;

    private Player _player;

    /// <summary>
    /// Countdown in seconds before the quest restarts; zero means no restart is pending.
    /// </summary>
    private float _DelayQuestRepeat;

    public static PlayerQuest Link { get; private set; }

    private void Awake()
    {
        DelegatesManager.OnNewGameStarted += OnNewGameStarted;

        // Static access point for other code; it holds whichever instance ran Awake last.
        Link = this;
    }

    private void OnDestroy()
    {
        DelegatesManager.OnNewGameStarted -= OnNewGameStarted;
    }

    // Use this for initialization
    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        // The restart fires only on the frame after the countdown overshoots below zero, and
        // resetting to zero stops it from firing again.
        if(_DelayQuestRepeat > 0)
        {
            _DelayQuestRepeat -= Time.deltaTime;
        }
        else if(_DelayQuestRepeat < 0)
        {
            SpawnQuestPoint(0);
            _DelayQuestRepeat = 0f;
        }


        if (PlayerPrefs.GetInt("QuestStage") > 0)
        {
            var pos = _player.bodyTransform.position;
            var questStage = PlayerPrefs.GetInt("QuestStage");
            var platformPos = PoolQuestPlatforms[questStage - 1].transform.position;
            var dir = (platformPos - pos).normalized;

            // Atan2 measures counter-clockwise from +x, while a Y rotation turns clockwise, hence
            // the negation; a platform straight along +z gives atan2(1, 0) = 90, so -90 before
            // normalising.
            var angle = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg * -1;
            var normalizedAngle = Helper.NormalizeAngle(angle);

            PlayerArrow.transform.eulerAngles = new Vector3(0, normalizedAngle, 0);
            PlayerArrow.transform.position = pos;
        }
    }


    public void OnPlayerEatQuestPlatform(Player player, GameObject trigger)
    {
        AudioManager.Link.playTakeQuestPlatform();
        // The stage is raised before the check, so the first platform gives stage 1 and the fourth
        // quest platform after it gives stage 5.
        PlayerPrefs.SetInt("QuestStage", PlayerPrefs.GetInt("QuestStage") + 1);

        if (PlayerPrefs.GetInt("QuestStage") >= 5)
        {
            AudioManager.Link.playQuestCompleted();
            if (DelegatesManager.OnEnemyFreeze != null)
            {
                DelegatesManager.OnEnemyFreeze();
            }

            // Starts the restart countdown that Update runs down.
            _DelayQuestRepeat = GameConstants.DelayPlayerQuest;

            PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + GameConstants.RewardForFinishQuest);
            player.PlayerData.AddPlayerDNA(GameConstants.RewardForFinishQuest);

            // 给玩家1等级，1个属性点
            player.PlayerData.AddLVLPoints(1);
            player.PlayerData.AddReceiveLVLPoints(1);
			player.PopUpCurrency.Show(true, Currency.eCurrency.LVL, player.bodyTransform.position);

            PlayerArrow.SetActive(false);
            // Deleting the key makes later reads return 0, so IsQuestActive turns false and the
            // arrow stops updating.
            PlayerPrefs.DeleteKey("QuestStage");
            DelegatesManager.OnPlayerCompletedQuest();
        }
        else
        {
            PlayerArrow.SetActive(true);

            // Stage n spawns PoolQuestPlatforms[n - 1]; stages 1 to 4 use its first four entries.
            SpawnQuestPoint(PlayerPrefs.GetInt("QuestStage"));

            player.PlayerData.AddPlayerDNA(GameConstants.AddMoneyForQuest);
            PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + GameConstants.AddMoneyForQuest);
        }

		// Runs on both branches, so the eaten platform is hidden whether or not the quest
		// finished.
		trigger.SetActive(false);
    }

    public void SpawnQuestPoint(int pointID)
    {
        if(pointID < 0)
        {
            return;
        }

        // Runs before the game-mode check, so outside Classic mode every quest point ends up
        // hidden and none is spawned.
        DisableAllQuestPoint();

        if(GameMode.Link.GetGameMode() != GameMode.eGameMode.Classic)
        {
            return;
        }

        if (pointID == 0)
        {
            PlayerPrefs.SetInt("QuestStage", 0);
            PlayerArrow.SetActive(false);

            // Uses the first three entries of PoolFirstPlatforms.
            for(int i = 0; i < 3; i++)
            {
                PoolFirstPlatforms[i].transform.gameObject.SetActive(true);

                SpawnObject(PoolFirstPlatforms[i], GetObjectRadius(PoolFirstPlatforms[i]), 1f, 1f);
            }
        }
        else
        {
            PoolQuestPlatforms[pointID - 1].transform.gameObject.SetActive(true);

            SpawnObject(PoolQuestPlatforms[pointID - 1], GetObjectRadius(PoolQuestPlatforms[pointID - 1]), 1f, 1f);
        }
    }

    private void DisableAllQuestPoint()
    {
        for (int i = 0; i < PoolQuestPlatforms.Length; i++)
        {
            PoolQuestPlatforms[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < PoolFirstPlatforms.Length; i++)
        {
            PoolFirstPlatforms[i].gameObject.SetActive(false);
        }
    }

    public bool IsQuestActive()
    {
        // A missing key reads as 0, so no quest is active after completion or before the first
        // platform is eaten.
        if (PlayerPrefs.GetInt("QuestStage") > 0)
        {
            return true;
        }
        return false;
    }

    void OnNewGameStarted()
    {
        _DelayQuestRepeat = 0f;

        SpawnQuestPoint(0);
    }
}
