/*
 * Builds the round-task menu. Each Show rebuilds one row per current task from a prefab, styles it
 * completed or not, and two frames later may request an interstitial ad on the pause screen.
 * UpdateRankProgress, called separately, fills the rank-step counter and the current and next rank
 * icons, or at the top rank swaps the rank panel for a result message. FormatTasksList is static
 * and takes its container, prefab and sprites as arguments, so it needs no instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GI_MenuRoundTasks : MonoBehaviour, IMenu
    {
        /// <summary>
        /// NotCompleted and BackgroundNotCompleted are optional; if either is missing, Empty is
        /// used for both icon and background of unfinished tasks.
        /// </summary>
        [System.Serializable]
        public class RoundTasksSprites
        {
            public Sprite Empty;
            public Sprite Completed;
            public Sprite NotCompleted;
            public Sprite BackgroundCompleted;
            public Sprite BackgroundNotCompleted;
        }

        public GameObject prefabTask;
        public Transform tasksContainer;
        public RoundTasksSprites Sprites;
        public GameObject BottomVisualRankPanel;
        public Text BottomText;
        public Image[] imgPlayerRanks;
        public Text txtRankSteps;

        public void Show()
        {
            Debug.Log("Game----GI_MenuRoundTasks========>  " + gameObject.name);
            gameObject.SetActive(true);
            // Rebuilt on each Show so rows follow the current task list and completion state.
            FormatTasksList(tasksContainer, prefabTask, Sprites);
            // Started after SetActive(true) because a coroutine cannot start on an inactive
            // GameObject.
            StartCoroutine(ShowAd());
        }

        public void Hide()
        {
            Debug.Log("1111111111Hide=============>");
            gameObject.SetActive(false);
        }

        public void UpdateRankProgress(int playerRank, int steps)
        {
            // Needs both the current and next icon slots plus the step text; otherwise nothing is
            // updated.
            if (imgPlayerRanks.Length < 2)
            {
                return;
            }
            if (txtRankSteps == null)
            {
                return;
            }
            // The last rank has no next step, so the rank panel is hidden and the bottom text
            // shows a green or red message depending on whether all round tasks are done.
            if (playerRank == RanksAndPerksManager.MAX_COUNT_RANKS - 1)
            {
                BottomVisualRankPanel.SetActive(false);
                BottomText.gameObject.SetActive(true);

                if (RoundTasksManager.Link.IsCompletedAllTasks())
                    BottomText.text = "<color=#37894AFF>成功！完成任务,你获得100个DNA</color>";
                else
                    BottomText.text = "<color=#CA2525FF>哎呀！再尝试一次，获得100个DNA</color>";

                return;
            }

            BottomVisualRankPanel.SetActive(true);
            BottomText.gameObject.SetActive(false);

            // Zero steps above rank 0 means a rank was just reached: the previous rank's step
            // total shows as full, e.g. 5/5 in green, and playerRank is lowered so the icons show
            // the rank just left and the new one.
            if (steps == 0 && playerRank > 0)
            {
                txtRankSteps.text = "<color=#198528FF><size=28>" +
                                    RanksAndPerksManager.Link.GetStepBetweenRanks(playerRank - 1) + "/" +
                                    RanksAndPerksManager.Link.GetStepBetweenRanks(playerRank - 1) +
                                    "</size></color>";

                playerRank--;
            }
            else
            {
                // With all tasks done only the step count is green, e.g. a green 3 followed by /5.
                if (RoundTasksManager.Link.IsCompletedAllTasks())
                {
                    txtRankSteps.text = "<color=#198528FF><size=28>" + steps + "</size></color>/" +
                                        RanksAndPerksManager.Link.GetStepBetweenRanks(playerRank);
                }
                else
                {
                    txtRankSteps.text = steps + "/" + RanksAndPerksManager.Link.GetStepBetweenRanks(playerRank);
                }
            }


            // Left icon is the current or just-left rank, right icon the next; past the end of the
            // icon array the right repeats the left.
            imgPlayerRanks[0].sprite = RanksAndPerksManager.Link.sprRanksIcon[playerRank].Active;

            if (playerRank + 1 < RanksAndPerksManager.Link.sprRanksIcon.Length)
                imgPlayerRanks[1].sprite = RanksAndPerksManager.Link.sprRanksIcon[playerRank + 1].Active;
            else
                imgPlayerRanks[1].sprite = RanksAndPerksManager.Link.sprRanksIcon[playerRank].Active;
        }

        public static void FormatTasksList(Transform container, GameObject prefabTask, RoundTasksSprites Sprites)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop.
            for (int i = 0; i < container.childCount; i++)
            {
                Destroy(container.GetChild(i).gameObject);
            }

            foreach (ActualTask task in RoundTasksManager.Link.ActualTasks)
            {
                GameObject newTask = Instantiate(prefabTask, Vector3.zero, prefabTask.transform.rotation, container);
                // Reset after instantiation so each row sits at the container's origin.
                newTask.GetComponent<RectTransform>().localPosition = Vector3.zero;

                // Each prefab row must have children tagged Task_Icon, Task_Back and Task_Text;
                // the results are used without null checks.
                Image taskIcon = Helper.FindComponentInChildWithTag<Image>(newTask.transform, "Task_Icon");
                Image taskBackground = Helper.FindComponentInChildWithTag<Image>(newTask.transform, "Task_Back");
                Text taskText = Helper.FindComponentInChildWithTag<Text>(newTask.transform, "Task_Text");

                if (task.isCompleted)
                {
                    taskIcon.sprite = Sprites.Completed;
                    taskBackground.sprite = Sprites.BackgroundCompleted;
                }
                else if (Sprites.NotCompleted != null &&
                         Sprites.BackgroundNotCompleted != null)
                {
                    taskIcon.sprite = Sprites.NotCompleted;
                    taskBackground.sprite = Sprites.BackgroundNotCompleted;
                }
                else
                {
                    taskIcon.sprite = Sprites.Empty;
                    taskBackground.sprite = Sprites.Empty;
                }

                taskText.text = RoundTasksManager.Link.GetDescription(task);
            }
        }

        IEnumerator ShowAd()
        {
            // Waits two frames, then requests an ad only if this object is still active, is named
            // RoundTasksProgressMenu, the loaded scene is Game and the Back/BackToGame child is
            // active.
            yield return null;
            yield return null;

            if (gameObject.activeSelf && gameObject.name == "RoundTasksProgressMenu")
                if (Application.loadedLevelName == "Game" &&
                    gameObject.transform.FindChild("Back/BackToGame").gameObject.activeSelf)
                {
                    Debug.Log("暂停界面111111=========>");
                    YAdsController.ShowInsert(1, "暂停界面");
                }
        }
    }
}
