/*
 * Recommendation popup driven by a saved counter: ShowRecommendedMenu adds countrate to it and
 * opens the popup at exactly three or five times countrate, and either button closes it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MI_RecomendationFacebook : MonoBehaviour
{
    public void butTryFacebook()
    {
        MI_Menu.Link.Main.ClickOnFacebookbutton();
        gameObject.SetActive(false);

    }
    public void butCloseFacebook()
    {
        gameObject.SetActive(false);
        MI_Menu.Link.Store.ShowStoreMonster();

    }

    public void ShowRecommendedMenu(int countrate)
    {
        Debug.Log("MI_RecomendationFacebook===============>");

        PlayerPrefs.SetInt("Data_AdsBuyRecomFacebook", PlayerPrefs.GetInt("Data_AdsBuyRecomFacebook") + countrate);

        // The checks are equalities, so with countrate 2 the popup opens only at totals 6 and 10.
        if (PlayerPrefs.GetInt("Data_AdsBuyRecomFacebook") == (countrate*3) || PlayerPrefs.GetInt("Data_AdsBuyRecomFacebook") == (countrate * 5))
        {
            MarkController.Link.clickOnButClose();
            gameObject.SetActive(true);
        }

    }
}
