/*
 * Runs the main menu screen. Show activates the menu and its cameras, reattaches the player model
 * and refreshes the chest, tips indicator, ranks background and round progress. It can also
 * redirect to the store or the offer wall based on PlayerPrefs counters. The other public methods
 * handle buttons for play, sound, external pages, the daily reward, the settings and contacts
 * panels, nickname input and scene-object clicks, and most store their state in PlayerPrefs.
 * Update pulses two UI elements through DelegatesManager every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Меню в котором показывается общая информация о списке меню разделов игры (Ranks, Store, Daily Reward...) и основная кнопка (gmae button)
/// </summary>
public class MI_MenuMain : MonoBehaviour, IMenu 
{
    // основная камера сцены
    public Camera SceneCamera;

    public GameObject[] PlayerMenuCamera;

    /// <summary>
    /// Value names become PlayerPrefs key suffixes ("ClickOnObj_" plus the name), so renaming a
    /// value changes its key and reordering changes which int maps to it.
    /// </summary>
    public enum eOutlineObjects
    {
        Monster,
        LootboxStone,
        Chest
    }

    /// <summary>
    /// Marked serializable so an array of outline components can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class OutlineArray
    {
        public cakeslice.Outline[] OutlineComponent;
    }

    /// <summary>
    /// Объект, на котором визуализируются подсказки
    /// </summary>
    public GameObject objTips;

    public Image imgSoundSpr;
    /// <summary>
    /// Element 0 is shown when sound is on and element 1 when it is off.
    /// </summary>
    public Sprite[] sprSound;

    public RewardUIController DailyRewardMenu;

    public Image imgRanksMenu;

    public InputField inptInputName;
    public Text txtPlayerNickNameField;

    public Transform parentForPlayer;

    public Animator animatorButtonsPanel;

    private void Start()
    {
        // updateSoundSprite also turns audio on or off, so calling it at start applies the saved
        // setting.
        updateSoundSprite();
        UpdateNickNameField();
    }

    /// <summary>
    /// Вызывается каждый фрейм главного меню
    /// </summary>
    private void Update()
    {
        // Runs every frame while the menu is active, so both elements keep pulsing.
        DelegatesManager.OnPulseUIElement("ButPlay");
        DelegatesManager.OnPulseUIElement("TipClick");
    }

    /// <summary>
    /// Отображаем меню
    /// </summary>
    public void Show()
    {
        Debug.Log("MI_MenuMain==============> " + gameObject.name);
        gameObject.SetActive(true);
		
		// The no-ads button is hidden on every Show.
		gameObject.transform.FindChild("SafeArea/ButtonsPanel/SettingsPanel/NoAdsBut").gameObject.SetActive(false);

        foreach (var item in PlayerMenuCamera)
        {
            item.SetActive(true);
        }
        
        AudioManager.Link.playMenuMusic();

        
        if (MI_Menu.Link.player != null)
        {
            //player vector y -43
            MI_Menu.Link.player.SetRotY(-43f, WorldCoordinate.World);
            MI_Menu.Link.player.gameObject.transform.SetParent(parentForPlayer);
            MI_Menu.Link.player.gameObject.transform.localPosition = new Vector3(0f, 0f);
            MI_Menu.Link.player.gameObject.transform.localScale = Vector3.one;
        }

        
        SceneCamera.gameObject.SetActive(true);
        
        if (BonusChestManager.Link != null)
        {
            // The chest is drawn with status false when a daily reward can be claimed now, and
            // true otherwise.
            if (DailyRewardController.Instance.CanRewardNow())
            {
                BonusChestManager.Link.SetVisualChestStatus(false);
            }
            else
            {
                BonusChestManager.Link.SetVisualChestStatus(true);
            }
        }
        UpdateTipsObjectStatus();
        Game.RoundTasksManager.Link.ResetRoundProgress();
        // Each Show while "OpenStore" is positive opens the store on tab 0, hides this menu and
        // decrements the counter; a value of 2 redirects the next two shows. The key is deleted at
        // zero, and the rest of Show still runs after Hide.
        if (PlayerPrefs.GetInt("OpenStore") > 0)
        {
            MI_Menu.Link.Store.Show();
            MI_Menu.Link.Store.ShowSkinPanelTab(0);
            Hide();
            PlayerPrefs.SetInt("OpenStore", PlayerPrefs.GetInt("OpenStore") - 1);
            if (PlayerPrefs.GetInt("OpenStore") <= 0)
                PlayerPrefs.DeleteKey("OpenStore");
        }


        // Defaults to Available and switches to Active when the rank is 0 and perk [0,0] is 1, or
        // when any row i has both [i,0] and [i,1] equal to 1.
        imgRanksMenu.sprite = RanksAndPerksManager.Link.sprRanksBack.Available;
        if (MI_Menu.Link.player != null)
        {
            if ((MI_Menu.Link.player.Ranks.GetRank() == 0) && (MI_Menu.Link.player.Perks.SelectedPerks[0,0] == 1))
            {
                imgRanksMenu.sprite = RanksAndPerksManager.Link.sprRanksBack.Active;
            }
            for (int i = 0; i < MI_Menu.Link.player.Perks.SelectedPerks.GetLength(0); i++)
            {
                if ((MI_Menu.Link.player.Perks.SelectedPerks[i, 0] == 1) && (MI_Menu.Link.player.Perks.SelectedPerks[i, 1] == 1))
                {
                    imgRanksMenu.sprite = RanksAndPerksManager.Link.sprRanksBack.Active;
                }
            }
        }



        // Counts shows. At exactly 5 the offer wall opens and the key is deleted, so GetInt
        // returns 0 again and the count restarts.
        PlayerPrefs.SetInt("OfferWall_ShowFreq", PlayerPrefs.GetInt("OfferWall_ShowFreq") + 1);
        if (PlayerPrefs.GetInt("OfferWall_ShowFreq") == 5)
        {
            MI_Menu.Link.OfferWall.Show();
            PlayerPrefs.DeleteKey("OfferWall_ShowFreq");
        }

        YAdsController.ShowInsert(1, "游戏主页面");        
	}
    
    /// <summary>
    /// Скрываем меню и делаем все кнопки неактивными
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        foreach (var item in PlayerMenuCamera)
        {
            item.SetActive(false);
        }
        SceneCamera.gameObject.SetActive(false);
    }

    #region Interface
    
	/// <summary>
	/// Переход на сцену с игрой
	/// </summary>
    public void ClickOnPlay()
    {
        Debug.Log("Player click play button");
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Вызывается при нажатии кнопки включения/выключения звуков и музыки
    /// </summary>
    public void ClickOnChangeSoundSettings()
    {
        // Any value other than 1, including a missing key (read as 0), turns sound on.
        if(PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            PlayerPrefs.SetInt("Settings_Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Settings_Sound", 1);
        }

        updateSoundSprite();
    }

    /// <summary>
    /// Обновлает иконку в зависимости от того, включен звук или выключен
    /// </summary>
    public void updateSoundSprite()
    {
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            imgSoundSpr.sprite = sprSound[0];
            AudioManager.Link.onSound();
        }
        else
        {
            imgSoundSpr.sprite = sprSound[1];
            AudioManager.Link.offSound();
        }
    }

    public void ClickOnFacebookbutton()
    {
        // Opens a fixed external page and sets Socializer progress to 1 when a player exists.
        Application.OpenURL("https://www.facebook.com/pg/examplestudio/posts/?ref=page_internal");
        if (AchievementsManager.Link.Player != null)
        {
            AchievementsManager.Link.Player.AchievementData.SetProgress(Achievement.eType.Socializer, 1);
        }
    }

    public void ClickOnMoreGames()
    {
        Application.OpenURL("http://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void ClickOnRateGame()
    {
        // Opens this app's store page using Application.identifier and sets Critic progress to 1
        // when a player exists.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        if(AchievementsManager.Link.Player != null)
        {
            AchievementsManager.Link.Player.AchievementData.SetProgress(Achievement.eType.Critic, 1);
        }
    }

    public void ClickOnDailyReward()
    {
        // The chest menu opens only when a reward can be claimed now; otherwise the click does
        // nothing.
        if(DailyRewardController.Instance.CanRewardNow())
        {
            Hide();
            MI_Menu.Link.OpenChest.Show();
        }            
    }

    public void ClickOnSettingsButton()
    {
        Debug.Log("ClickOnSettingsButton=========>");
        // Reads the current state of animator layer 0. If the settings panel is showing it is
        // hidden. Otherwise it is shown and an open contacts panel is hidden, so at most one panel
        // is open.
        if (animatorButtonsPanel.GetCurrentAnimatorStateInfo(0).IsName("Settings_Show"))
        {
            animatorButtonsPanel.SetTrigger("Settings_Hide");
            return;
        }

        animatorButtonsPanel.SetTrigger("Settings_Show");

        if (animatorButtonsPanel.GetCurrentAnimatorStateInfo(0).IsName("Contacts_Show"))
        {
            animatorButtonsPanel.SetTrigger("Contacts_Hide");
        }

    }

    public void ClickOnContactsButton()
    {
        Debug.Log("ClickOnContactsButton=========>");
        // Mirrors ClickOnSettingsButton with the two panels swapped.
        if (animatorButtonsPanel.GetCurrentAnimatorStateInfo(0).IsName("Contacts_Show"))
        {
            animatorButtonsPanel.SetTrigger("Contacts_Hide");
            return;
        }

        animatorButtonsPanel.SetTrigger("Contacts_Show");

        if (animatorButtonsPanel.GetCurrentAnimatorStateInfo(0).IsName("Settings_Show"))
        {
            animatorButtonsPanel.SetTrigger("Settings_Hide");
        }
    }

    public void ChangedNickName()
    {
        for (int i = 0; i < inptInputName.text.Length; i++)
        {                
            // Characters whose code is in 1040 to 1103 are removed. After a removal, i-- rechecks
            // the character that shifted into position i; for example, with such characters at 2
            // and 3, removing 2 moves the one from 3 to 2, and it is checked next.
            if((inptInputName.text[i] >= 1040 && inptInputName.text[i] <= 1071)
            || (inptInputName.text[i] >= 1072 && inptInputName.text[i] <= 1103))
            {
                inptInputName.text = inptInputName.text.Remove(i, 1);
                i--;
            }
        }


        // The filtered name is saved, and the field is then reloaded from PlayerPrefs.
        PlayerPrefs.SetString("Data_Name", inptInputName.text);
        UpdateNickNameField();
    }               

    private void UpdateNickNameField()
    {
        // An empty saved name gives the field a higher opacity than a filled one.
        if (PlayerPrefs.GetString("Data_Name").Length < 1)
            inptInputName.image.color = new Color(1f, 1f, 1f, 0.784313726f);
        else
            inptInputName.image.color = new Color(1f, 1f, 1f, 0.470588237f);

        inptInputName.text = PlayerPrefs.GetString("Data_Name");
    }

    /// <summary>
    /// Вызывается при нажатии босса или сундука
    /// </summary>
    public void ClickOnSceneObject(int objectType)
    {
        // Values outside eOutlineObjects are ignored; a valid click sets that object's flag to 1.
        if(objectType < 0 || objectType >= Helper.EnumUtil.GetCountEnumElements<eOutlineObjects>())
        {
            return;
        }
        
        PlayerPrefs.SetInt("ClickOnObj_" + (eOutlineObjects)objectType, 1);
    }

    /// <summary>
    /// Обновляет видимость индикатора подсказок
    /// </summary>
    private void UpdateTipsObjectStatus()
    {
        // The tips indicator is hidden only when every eOutlineObjects value has its flag set to
        // 1.
        int countOfClicked = 0;

        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<eOutlineObjects>(); i++)
        {
            if (PlayerPrefs.GetInt("ClickOnObj_" + (eOutlineObjects)i) == 1)
            {
                countOfClicked++;
            }
        }

        if (countOfClicked == Helper.EnumUtil.GetCountEnumElements<eOutlineObjects>())
        {
            objTips.SetActive(false);
        }
        else
        {
            objTips.SetActive(true);
        }
    }
    
    #endregion
}
