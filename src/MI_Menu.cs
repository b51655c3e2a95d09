using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main-menu controller. Link is set in Awake, so other scripts can use it from Start on.
/// </summary>
public class MI_Menu : MonoBehaviour
{
	public static MI_Menu Link { get; private set; }
	//Перечислины строки: Имя перечислина всегда начинается с заглавной буквы "e" {Тут уже пример кодеровства}
	public enum eMenu //Это список всех меню которые есть в игре (Для того, что бы через LoadAllMenu(), не трубовалось каждый раз указывать список в ручную)
	{
		Main,
		Store,
		Achievements,
		GameModeMenu,
		OpenLootbox,
		OpenChest,
        Ranks
	}

	public MI_UIElements UI;
	public MI_MenuMain Main;
	public MI_MenuStore Store;
	public MI_MenuAchievements Achievements;
	public MI_MenuOpenLootbox OpenLootbox;
    public MI_MenuOpenChest OpenChest;
    public MI_MenuGameMode GameMode;
	public MI_StoreCurrencyExchange StoreExchangeCurrency;
    public Ranks.MI_MenuRanks Ranks;
    public MI_MenuOfferWall OfferWall;
    
    public Player player;
	public List<IMenu> AllMenu = new List<IMenu>();
	
	void Awake()
	{
		Link = this;
	}

	void Start()
	{
		Debug.Log("MI_Menu==============>");
		// Keeps the screen from dimming while this scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		player.Skin.UpdateSkin(false);	//Обновляем его скин (Мне нужно было что бы его лозунги чуть выше были. Может есть способ лучше этого) 
		
		// Order matters: AllMenu[0] is the menu shown first, so Main must stay first.
		AllMenu.Add(Main);
		AllMenu.Add(Store);
		
		AllMenu.Add(Achievements);
		AllMenu.Add(GameMode);
		AllMenu.Add(OpenLootbox);
		AllMenu.Add(OpenChest);
        
		AllMenu.Add(Ranks);
        AllMenu.Add(OfferWall);
		LoadAllMenu();

		if (player == null) //Собственно можно увидеть что он может быть не равным {Если вы королева драмы}
			Debug.LogError("Player not found"); //Ах да, это называется "Debug"
		
		AllMenu[0].Show();
		
		// Banners are disabled for the session only when the stored value equals 315.
		if (PlayerPrefs.GetInt("Data_NoAds") == 315)
			AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Session, default(System.TimeSpan));
	}

	public void LoadAllMenu() //Загружает все меню единожды. Сделанно для того, что бы к примеру звезды в главном меню начли двигаться даже если в данный моен такое меню не показывается
	{ 
		foreach (IMenu menu in AllMenu)
		{
			// Every menu ends up hidden. Start then shows only the first one.
			menu.Show();
			menu.Hide();
		}
	}

	public void HideAllMenu()
	{
		foreach (IMenu menu in AllMenu)
		{
			menu.Hide();
		}
	}
}
