/*
 * Scene-wide menu hub reached through the static Link assigned in Awake. Start registers the
 * end-game, scavenger-recover and round-task menus in AllMenu, cycles each one through Show and
 * Hide, and starts the game music. It also settles round tasks before loading the menu scene, and
 * passes ability-button clicks to the player's abilities.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GI_Menu : MonoBehaviour
{
    public static GI_Menu Link { get; private set; }

    public GI_MenuEndGame EndGame;
    public GI_MenuRoundTasks RoundTasks;
    public GI_MenuRecoverScavenger ScavengerRecoverMenu;
    public GI_UIElements UI;
    public List<IMenu> AllMenu = new List<IMenu>();

    void Awake()
    {
        Link = this;
    }

	// Use this for initialization
    void Start ()
    {
        AllMenu.Add(EndGame);
        AllMenu.Add(ScavengerRecoverMenu);
        AllMenu.Add(RoundTasks);

        LoadAllMenu();

        AudioManager.Link.playGameMusic();
    }

    public void LoadAllMenu ()
    {
        // Each menu's Show runs once, with any setup it performs, before Hide leaves it inactive.
        foreach (IMenu m in AllMenu)
        {
            m.Show();
            m.Hide();
        }
    }

    public void HideAllMenu()
    {
        foreach (IMenu m in AllMenu)
        {
            m.Hide();
        }
    }

    public void BackToMenu()
    {
        Debug.Log("GI_Menu.BackToMenu=================>");
        if(RoundTasksManager.Link != null){
            RoundTasksManager.Link.GiveAwardForTask();
			RoundTasksManager.Link.GiveNewTasks();
        }
        SceneManager.LoadScene("Menu");
		if(RoundTasksManager.Link != null)
			RoundTasksManager.Link.IsCompletedAllTasks();
    }

    public void ClickOnAbilityButton()
    {
        // Clicks are ignored while the used ability's Time is still positive.
        if (UI._player.Abilities.UsedAbility.Time > 0)
            return;

        UI._player.Abilities.UseAbility(UI._player.Abilities.GetSelectedAbility());
    }
}
