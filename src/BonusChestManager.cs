using UnityEngine;

/// <summary>
/// The bonus chest in the main menu scene, shown closed while a chest can be taken.
/// </summary>
public class BonusChestManager : MonoBehaviour
{
    public GameObject objClosedChest;
    public GameObject objOpenedChest;

    public static BonusChestManager Link { get; private set; }

    void Awake()
    {
        Link = this;
    }

    public void SetVisualChestStatus(bool isOpened)
    {
        objClosedChest.SetActive(!isOpened);
        objOpenedChest.SetActive(isOpened);
    }
}
