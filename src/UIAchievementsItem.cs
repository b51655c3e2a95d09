/*
 * Achievement list row holding its labels and images; GrabBonus asks AchievementsManager to grant
 * the bonus for this row's AchievType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementsItem : MonoBehaviour 
{
	public Text txtName, txtDescription;

	public Image imgBackAchiev, imgBackIcon, imgIcon;
	public Image imgBackAward, imgAward;
	public Text txtPickUp;

    public Achievement.eType AchievType;

    public List<Image> imgProgressItems;

    /// <summary>
    /// Indexes sprProgressBar of MI_MenuAchievements.
    /// </summary>
    public enum eProgressType
    {
        normal,
        active
    }

    public void GrabBonus()
    {
        AchievementsManager.Link.GrabAchievementBonus(AchievType);
    }
}
