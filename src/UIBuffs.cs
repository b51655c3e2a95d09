/*
 * Shows one icon per active player buff in a panel sized to fit them. Awake subscribes to buff
 * activated, deactivated and time-update events, hides all icons and sizes the panel; OnDestroy
 * unsubscribes. Handlers ignore non-player monsters and missing icons. Element and ElementFill are
 * indexed by buff ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuffs : MonoBehaviour
{
	public RectTransform BuffPanel;
	public GameObject[] Element;
	public Image[] ElementFill;

	void Awake()
	{
		GameInterfaceDelegates.OnBuffActivated += ShowBuff;
		GameInterfaceDelegates.OnBuffDeactivated += HideBuff;
		GameInterfaceDelegates.OnBuffUpdateTime += FillBuff;
		
		foreach (GameObject go in Element)
		{
			if (go != null)							//Потому что на момент написания данного метода, я еще не прикрутил видимость способностей, а то будет ошибка
				go.SetActive(false);
		}
		
		AutoSizeBuffsPanel();
	}

	void OnDestroy()
	{
		GameInterfaceDelegates.OnBuffActivated -= ShowBuff;
		GameInterfaceDelegates.OnBuffDeactivated -= HideBuff;
		GameInterfaceDelegates.OnBuffUpdateTime -= FillBuff;
	}
	
    public void ShowBuff(Monster Monster, int buffID)
	{
		if (!(Monster is Player))
			return;
		
		if (Element[buffID] != null)
		{
			Element[buffID].SetActive(true);
			// A newly shown buff starts full.
			FillBuff(Monster, buffID, 1.0f, 1.0f);
		}
		
		AutoSizeBuffsPanel();
	}

	public void HideBuff(Monster Monster, int buffID)
	{
		if (!(Monster is Player))
			return;
		
		if (Element[buffID] == null)
			return;

		Element[buffID].SetActive(false);
		AutoSizeBuffsPanel();
	}

	public void FillBuff(Monster Monster, int buffID, float value, float duration)
	{
		if (!(Monster is Player))
			return;
		
		if (ElementFill[buffID] == null)
			return;

		// A value of 3 and a duration of 6 give half fill.
		ElementFill[buffID].fillAmount = value / duration;
	}

	public void AutoSizeBuffsPanel()
	{
		// Height is 65 per active buff plus one extra: two active buffs give 65 * 3 = 195.
		BuffPanel.sizeDelta = new Vector2(58.7f, 65 * (countActiveBuffs() + 1)); 
	}

	int countActiveBuffs()
	{
		int count = 0;

		// Element must hold at least MAX_COUNT_BUFFS entries, even if some are null.
		for (int i = 0; i < Buffs.MAX_COUNT_BUFFS; i++)
		{
			if (Element[i] == null)
				continue;

			if (Element[i].activeSelf)
				count++;
		}
		
		return count;
	}
}
