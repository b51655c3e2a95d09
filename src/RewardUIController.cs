using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily reward panel: shows the DNA given and credits it.
/// </summary>
public class RewardUIController : MonoBehaviour
{
    public Text txtReward;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Reward(int reward)
    {
        txtReward.text = "+" + reward + " DNA";
        MI_Menu.Link.player.PlayerData.AddPlayerDNA(reward);
    }
}
