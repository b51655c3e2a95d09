/*
 * Exposes the most recently awakened instance through the static Link for global access to
 * MI_Menu.
 */
using UnityEngine;

public class MenuInterface : MonoBehaviour
{
    public static MenuInterface Link { get; private set; }

    public MI_Menu MI_Menu;

    private void Awake()
    {
        Link = this;
    }
}
