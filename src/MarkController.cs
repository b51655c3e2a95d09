/*
 * Rating dialog: showMarkMenu resets every star to the first sprite and disables OK, clickOnStar
 * lights stars up to the chosen index and stores it in PlayerPrefs under Temp_Star, and
 * clickOnButMark turns that choice into either the feedback sub-menu or the app's store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkController : MonoBehaviour
{
    public static MarkController Link;

	public GameObject subMenuMark;
	public GameObject subMenuGive;
	public GameObject subMenuCallBack;
	[Space(10)]
	public 	Image[] 	objStar;
	public 	Sprite[] 	sprStar;
	public 	Button 		objButOk;

    void Awake()
    {
        Link = this;
	}

	void Start()
	{
		Debug.Log("MarkController.Start====================>");
		subMenuMark.SetActive(false);
	}

	public void showMarkMenu()
	{
		Debug.Log("MarkController====================>");
		for(int i = 0;i < objStar.Length; i++)
		{
			objStar[i].overrideSprite = sprStar[0];
		}
		objButOk.interactable = false;

		subMenuMark.SetActive(true);
		subMenuGive.SetActive(true);
        subMenuCallBack.SetActive (false);
	}

	/// <summary>
	/// starID is zero-based: starID 2 gives stars 0 to 2 the second sprite and the rest the first.
	/// </summary>
	public void clickOnStar(int starID)
	{
		for(int i = 0;i < objStar.Length; i++)
		{
			if(i > starID)
			{
				objStar[i].overrideSprite = sprStar[0];
			} 
			else 
			{
				objStar[i].overrideSprite = sprStar[1];
			}
		}
		objButOk.interactable = true;
		PlayerPrefs.SetInt("Temp_Star", starID);
	}

	public void clickOnButMark()
	{
		subMenuMark.SetActive(false);

		if(!PlayerPrefs.HasKey("Temp_Star")) return;
		// Adding one gives the star count: index 2 becomes 3 and opens the feedback sub-menu,
		// while index 3 or more opens the store page and records Critic progress.
		int tempStar = PlayerPrefs.GetInt("Temp_Star") + 1;
		PlayerPrefs.DeleteKey("Temp_Star");
		if(tempStar < 4)
		{
			subMenuMark.SetActive(true);
			subMenuGive.SetActive(false);
			subMenuCallBack.SetActive(true);
		} 
		else 
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.identifier);

		    if (AchievementsManager.Link.Player != null)
		        AchievementsManager.Link.Player.AchievementData.SetProgress(Achievement.eType.Critic, 1);
		}
		// Reached only when a star was chosen, after either branch.
		PlayerPrefs.SetInt("Data_RateShowCount", 999);
	}

	public void clickOnButClose()
	{
		subMenuMark.SetActive(false);
		subMenuGive.SetActive(false);
		subMenuCallBack.SetActive(false);
	}

}
