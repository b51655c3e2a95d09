/*
 * Holds scene references to the UI elements and menu hub, exposed through the static Link assigned
 * in Awake.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class GameInterface : MonoBehaviour {

    public static GameInterface Link { get; private set; }

    public GI_UIElements GI_UIElements;
    public GI_Menu GI_Menu;

    void Awake()
    {
        Link = this;
    }
}
