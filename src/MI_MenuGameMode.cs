/*
 * Drives the game-mode selection screen. Show reveals the mode interface, hides the loading view,
 * round tasks, player cameras and main menu, and rebuilds the name and description texts of three
 * mode entries. ChooseGameMode maps a button's string to a GameMode.eGameMode, switches to the
 * loading view and shows round tasks. LoadNewGameLevel then loads the "Game" scene, and Hide
 * restores the cameras.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MI_MenuGameMode : MonoBehaviour, IMenu {
	/// <summary>
	/// These objects are deactivated while this menu is shown and reactivated in Hide.
	/// </summary>
	public GameObject[] PlayerCameraGameMode;
	
	public GameObject GameModeInterface;
	public GameObject ChangeGameModeInterface;
	public GameObject LoadingInterface;
	
	public Game.GI_MenuRoundTasks RoundTasks;
	
	
	public void LoadNewGameLevel () {
		SceneManager.LoadScene("Game");
	}
	
	public  void Show () {
		Debug.Log ("MI_MenuGameMode==============>");
		GameModeInterface.SetActive (true);
		LoadingInterface.SetActive (false);

		RoundTasks.Hide();
		
		foreach (GameObject item in PlayerCameraGameMode) {
			item.SetActive(false);
		}
		MI_Menu.Link.Main.Hide ();
		AddText(ChangeGameModeInterface.transform.FindChild("ModeSubstr1"), 1);
		AddText(ChangeGameModeInterface.transform.FindChild("ModeSubstr2"), 2);
		AddText(ChangeGameModeInterface.transform.FindChild("ModeSubstr3"), 3);
	}
	/// <summary>
	/// Hold the children last looked up by AddText and are reassigned on every call.
	/// </summary>
	GameObject mode;
	GameObject desc;
	private void AddText(Transform trans, int idx)
	{
		mode = trans.FindChild("ModeName").gameObject;
		desc = trans.FindChild("ModeDesc").gameObject;
		
		// Any TextMeshProUGUI already on the name or description child is destroyed before new
		// text is passed to ZZTool.AddText at size 24.
		if (mode.GetComponent<TextMeshProUGUI>() != null)
		{
			Destroy(mode.GetComponent<TextMeshProUGUI>());
		}
		
		
		if (desc.GetComponent<TextMeshProUGUI>() != null)
		{
			Destroy(desc.GetComponent<TextMeshProUGUI>());
		}
		// idx 1 to 3 select fixed name and description texts. Cases 2 and 3 use rich-text colour
		// tags and \n line breaks. Any other idx only removes the existing text components.
		switch (idx) {
			case 1:
				StartCoroutine(ZZTool.AddText("普通", mode, 24));
				StartCoroutine(ZZTool.AddText("<size=26>目标：杀死怪物并收集DNA</size>", desc, 24));					
				break;
			case 2:
				StartCoroutine(ZZTool.AddText("生存", mode, 24));
				StartCoroutine(ZZTool.AddText("目标：生存60秒<color=#086800>\n胜利:</color> 奖励 +300 DNA<color=#aa0000>\n失败:</color> 将失去DNA", desc, 24));
				break;
			case 3:
				StartCoroutine(ZZTool.AddText("收集", mode, 24));
				StartCoroutine(ZZTool.AddText("目标：60秒内收集DNA\n<color=#086800>胜利:</color> DNA翻倍<color=#aa0000>\n失败:</color> 将失去DNA", desc, 24));
				break;
				
		}
	}
	
	public void Hide () {
		GameModeInterface.SetActive (false);
		LoadingInterface.SetActive (false);
		foreach (GameObject item in PlayerCameraGameMode) {
			item.SetActive(true);
		}
	}
	
	public void ChooseGameMode (string gameMode) {
		// The argument is compared with enum names. An unmatched string leaves the game mode
		// unchanged but still switches to the loading view.
		if (gameMode == GameMode.eGameMode.Classic.ToString()) {
			GameMode.Link.SetGameMode(GameMode.eGameMode.Classic);
		}
		else if ( gameMode == GameMode.eGameMode.Survive.ToString()) {
			GameMode.Link.SetGameMode(GameMode.eGameMode.Survive);
		}
		else if ( gameMode == GameMode.eGameMode.Scavenger.ToString()) {
			GameMode.Link.SetGameMode(GameMode.eGameMode.Scavenger);
		}

		ChangeGameModeInterface.SetActive (false);
		LoadingInterface.SetActive (true);

		RoundTasks.Show();
	}
}
