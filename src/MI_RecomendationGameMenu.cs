/*
 * Recommendation popup that counts its own calls in a saved key and opens on the 5th, 10th and
 * 15th call, hiding the store monster. It only opens while the purchase-ad counter is under 10 or
 * Data_NoAds holds 315, and both buttons close it and show the monster again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MI_RecomendationGameMenu : MonoBehaviour
{
    public void butTrySpore3D()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elvarex.monsters.rampage.desert.rim");
        gameObject.SetActive(false);
        MI_Menu.Link.Store.ShowStoreMonster();
    }
    public void butCloseTrySpore3DMenu()
    {
        gameObject.SetActive(false);
        MI_Menu.Link.Store.ShowStoreMonster();
    }

    public void ShowRecommendedMenu()
    {
        Debug.Log("MI_RecomendationGameMenu=============>");
        // The counter grows even when the outer check fails, so a skipped 5th call is never
        // retried.
        PlayerPrefs.SetInt("Data_AdsBuyRecomGame", PlayerPrefs.GetInt("Data_AdsBuyRecomGame") + 1);
        if (PlayerPrefs.GetInt("Data_AdsBuyShowCount") < 10 || PlayerPrefs.GetInt("Data_NoAds") == 315)
        {
            if (PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 5 || PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 10 || PlayerPrefs.GetInt("Data_AdsBuyRecomGame") == 15)
            {
                gameObject.SetActive(true);
                MI_Menu.Link.Store.HideStoreMonster();
            }
        }
    }
}
