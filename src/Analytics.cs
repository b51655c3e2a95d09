/*
 * Keeps one Analytics component alive across scene loads and reachable through the static Link
 * property.
 */
using UnityEngine;


public class Analytics : MonoBehaviour
{
   public static Analytics Link { get; private set; }




    /// <summary>
    /// The first instance to wake claims Link and survives scene changes. Any later copy destroys
    /// its whole GameObject at once, so Link keeps pointing at the first.
    /// </summary>
    private void Awake()
    {
        if (Link)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }


    public void SelectGameMode(string gamemode)
    {
    }


    public void LevelUP(int newLVL, int countDNA, int countLVLPoints, int accumDNA)
    {
    }

    public void MadeSkinElementPurchases()
    {
    }

    public void SelectPerk(int perkLevel, int side)
    {
    }

    public void ShowOfferWall()
    {
    }

    public void ClickOfferWall(int adsoriap)
    {
    }
}
