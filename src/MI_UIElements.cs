/*
 * Shows the daily reward: it hides the main menu camera objects, opens the daily reward menu and
 * passes it the reward amount.
 */
using UnityEngine;
using UnityEngine.UI;
using static Helper;

public class MI_UIElements : MonoBehaviour
{
    public Text txtDailyRewardText;
    public Button btnDailyReward;


    public void ShowRewardUI(int reward)
    {
		Debug.Log ("MI_UIElements=============>");
        foreach (GameObject go in MI_Menu.Link.Main.PlayerMenuCamera)
        {
            go.SetActive(false);
        }
        MI_Menu.Link.Main.DailyRewardMenu.Show();
        MI_Menu.Link.Main.DailyRewardMenu.Reward(reward);
    }
    private void Update()
    {
       
    }

}
