/*
 * Pop-up notifications for achievements, completed round tasks and new ranks, driven by
 * DelegatesManager events while enabled. Each Show overload fills the icon and texts, then
 * PlayShowAnimation triggers the animator and starts a 3.5-second auto-hide timer that Update
 * checks. Achievements arriving while a pop-up is visible are queued and shown one at a time
 * through ShowNextAchievInQuaue; task and rank events display at once.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One pending achievement pop-up: its type and level.
/// </summary>
internal class AchievementVisibleQueue
{
    public Achievement.eType Type;
    public int Level;

    public AchievementVisibleQueue(Achievement.eType type, int Level)
    {
        Type = type;
        this.Level = Level;
    }
}

public class UINotification : MonoBehaviour {

    public Sprite sprBackIcon;

    [Space(10)]
    public Image backIcon;
    public Image Icon;

    public Text Name;
    public Text Description;

    public Image OkIcon;

    private Animator animator;
    /// <summary>
    /// Starts far beyond HideTime so Update hides nothing before the first Show; Hide sets it back
    /// there.
    /// </summary>
    private float autoHideTimer = int.MaxValue;
    private const float HideTime = 3.5f;

    private bool IsAlreadyVisible = false;
    private List<AchievementVisibleQueue> QuaueOnVisible = new List<AchievementVisibleQueue>();

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Show(Achievement.eType Achiev, int level)
    {
        backIcon.gameObject.SetActive(true);

        // Moves the check icon within its parent's draw order, where later siblings are drawn on
        // top.
        OkIcon.transform.SetSiblingIndex(2);

        backIcon.sprite = sprBackIcon;

        Name.text = AchievementsManager.Link.GetName(Achiev);

        Description.text = AchievementsManager.Link.GetDescription(Achiev, level);

        Icon.sprite = AchievementsManager.Link.GetIcon(Achiev);

        PlayShowAnimation();
    }

    private void Show(ActualTask task)
    {
        backIcon.gameObject.SetActive(false);
        OkIcon.transform.SetSiblingIndex(0);

        Name.text = "完成";

        Description.text = RoundTasksManager.Link.GetDescription(task);

        PlayShowAnimation();
    }

    private void Show(int newRank)
    {
        backIcon.gameObject.SetActive(true);

        OkIcon.transform.SetSiblingIndex(2);

        backIcon.sprite = RanksAndPerksManager.Link.sprRanksBack.Available;
        Icon.sprite = RanksAndPerksManager.Link.sprRanksIcon[newRank].Active;

        Name.text = "祝贺";

        Description.text = "你获得了新的排行";

        PlayShowAnimation();
    }

    private void PlayShowAnimation()
    {
        gameObject.SetActive(true);
        animator.SetTrigger("Show");

        autoHideTimer = HideTime;
        IsAlreadyVisible = true;
    }

    public void Hide()
    {
        // Hiding only while visible keeps the Hide trigger from firing twice.
        if (!IsAlreadyVisible)
            return;

        animator.SetTrigger("Hide");

        autoHideTimer = int.MaxValue;
        IsAlreadyVisible = false;
    }

    void Update()
    {
        autoHideTimer -= Time.deltaTime;
        if (autoHideTimer <= 0 && autoHideTimer <= HideTime)
            Hide();
    }

    public void ShowNextAchievInQuaue()
    {
        // Shows the first queued entry; the break is needed because removing from a List during
        // foreach would throw on the next step.
        foreach (var achiev in QuaueOnVisible)
        {
            Show(achiev.Type, achiev.Level);
            QuaueOnVisible.Remove(achiev);

            break;
        }
    }


    private void OnPlayerReceivedAchievement(Achievement.eType Achiev, int level)
    {
        // Task and rank events call Show directly and bypass this queue.
        if (!IsAlreadyVisible)
        {
            Show(Achiev, level);
        }
        else
        {
            QuaueOnVisible.Add(new AchievementVisibleQueue(Achiev, level));
        }
    }

    private void OnEnable()
    {
        DelegatesManager.OnPlayerReceivedAchievement += OnPlayerReceivedAchievement;
        // Each event binds to the Show overload that matches its delegate signature.
        DelegatesManager.OnPlayerCompletedTask += Show;
        DelegatesManager.OnPlayerReceivedRank += Show;
    }

    void OnDisable()
    {
        DelegatesManager.OnPlayerReceivedAchievement -= OnPlayerReceivedAchievement;
        DelegatesManager.OnPlayerCompletedTask -= Show;
        DelegatesManager.OnPlayerReceivedRank -= Show;
    }
}
