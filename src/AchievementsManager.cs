/*
 * Loads achievement descriptions and gives out achievement bonuses, as a single scene-persistent
 * MonoBehaviour reached through the static Link. Awake keeps the first instance and destroys any
 * later duplicate. Start finds the tagged Player and starts LoadTxt, which overwrites the
 * Description fields in Achievements from an XML text file. The getters look up an Achievement by
 * casting the enum value to a list index. GrabAchievementBonus turns each received achievement
 * level into a lootbox and raises DelegatesManager.OnAchievementDataChanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class AchievementsManager : MonoBehaviour
{
    #region Класс синглтона
    public static AchievementsManager Link { get; private set; }
    void Awake()
    {
        // A second copy, for example one created when a scene holding this object is loaded again,
        // is destroyed at once, so Link always points to the first instance.
        if (Link)
            DestroyImmediate(gameObject);
        else
        {
            Link = this;
            // The object survives scene changes, which is why OnLevelWasLoaded has to find the
            // Player again.
            DontDestroyOnLoad(gameObject);
        }
        
    }
    #endregion
    /// <summary>
    /// Every getter indexes this list with (int)eType, so the list order must match the enum order.
    /// </summary>
    [ArrayElementTitleAttribute("Name")]
    public List<Achievement> Achievements = new List<Achievement>();
    //достижение может быть прогрессивное   например 5 игры на выживание или одноразовое пойти на race и выиграть 1 раз

    public Player Player;

    private void Start()
    {
        // The ads controller is created only if no object with this exact name exists yet.
        if (!GameObject.Find("AndroidCallUnity"))
        {
            new GameObject { name = "AndroidCallUnity" }.AddComponent<YAdsController>();
        }

        Player=GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        Debug.Log("AchievementsManager=================>   " + Achievements.Count);
        // Descriptions arrive asynchronously, so until the coroutine ends GetDescription returns
        // the serialized text.
        StartCoroutine(LoadTxt());
    }
    public string GetDescription(Achievement.eType Achiev,int level)
    {
        // The level must be a valid index into LevelValue. For example, "Eat %value% food" with
        // LevelValue[2] = 10 gives "Eat 10 food" for level 2.
        string description = Achievements[(int)Achiev].Description;
        if(description.IndexOf("%value%") != -1)
        {
            description = description.Replace("%value%", Link.Achievements[(int)Achiev].LevelValue[level].ToString());                    
        }
        return description;
    }
    public string GetName(Achievement.eType achiev)
    {
        // Underscores become spaces before the dictionary lookup. For example, Victim_of_worm
        // looks up "Victim of worm". A name with no key in dic throws KeyNotFoundException.
        return dic[Achievements[(int)achiev].Name.ToString().Replace("_", " ")];
    }
    public Sprite GetIcon(Achievement.eType achiev)
    {
        return Achievements[(int)achiev].Icon;
    }
    public int GetMaximumValue(Achievement.eType achiev)
    {
        return Achievements[(int)achiev].MaximumValue;
    }    
    public void GrabAchievementBonus(Achievement.eType AchievType)
    {
        AchievementStatus achievement = Player.AchievementData.GetAchievementStatus(AchievType); //               получаем ачивку игрока, к которой привязаны данные с параметрами статуса его уровня и т. д
        int lastLevel = Player.AchievementData.GetAchievementLevel(AchievType);//получаем последний уровень ачивки

        // The bound is inclusive, so levels 0 through lastLevel are checked.
        for (int i = 0; i <= lastLevel; i++)
        {
            // Only levels in the Received state pay out. A level that is already
            // ReceivedAndGrabbedBonus is skipped, so a repeated call gives nothing twice.
            if (achievement.GetReceivedStatus(i) == AchievementStatus.ReceivedStatus.Received)//для каждого уровня ачивки проверяем,
            {                               //заполучил ли её игрок, при условии, что игрок ещё не получил за её бонус
                achievement.SetReceivedStatus(AchievementStatus.ReceivedStatus.ReceivedAndGrabbedBonus, i);//уставнавливаем статус бонуса ачивки
                if (GetMaximumValue(AchievType) == 1)//Достижение с максимальным значением, равным 1 это серия побед на выживание
                {
                    // Whatever i is, the argument here is always 5.
                    Player.LootboxData.Give(LootboxManager.Link.GetLootboxLevelForAchievement(5)); //и выдаём ему лутбокс пятого, максимального уровня, за её бонус
                }
                else
                {
                    Player.LootboxData.Give(LootboxManager.Link.GetLootboxLevelForAchievement(i));//выдаём лутбокс, соответствующий уровню ачивки
                }
                
                // The status is saved and the event is raised once for each level paid out, so
                // claiming two levels at once raises the event twice.
                Player.AchievementData.SaveAchievement(achievement);
                DelegatesManager.OnAchievementDataChanged(AchievType);//вызываем делегат для обновления последних ачивок
            }
        }
    }

    void OnLevelWasLoaded(int level)//данная функция нужна для того чтобы  после смнеы сцены  заного проинициализировать переменную Player
    {
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        
    }
    //----------------------------------------------------------------------------------------------------
    static public Dictionary<string,string>  dic = new Dictionary<string, string>()
    {
            {"Socializer","交流"},
            {"Critic","评论家"},
            {"Follower","连续登陆"},
            {"Exterminator","歼灭者"},
            {"Monstercrafter","大富翁"},
            {"Executor","任务狂人"},
            {"Devourer","吞食者"},

            {"Victim of worm","失败者1"},
            {"Victim of ball","失败者2"},
            {"Victim of peers","失败者3"},

            {"Organic guru","有机大师"},
            {"Techno guru","技术大师"},

            {"Fan","有钱人"},
            {"Watcher","观看"},
            {"Pro survivor","幸存者"},
            {"Pro scavenger","清道夫"},
            {"Stoic","幸存者"},
            {"Sprinter","奔跑者"},
            {"Athlete","强壮"},
            {"Wrestler","破坏者"},
            {"Virtuoso","炫技"},
            {"Mason","石匠"},
            {"Rambler","漫步者"},
            {"Treasure hunter","寻宝者"},
            {"Masochist","受虐狂"},
            {"Sadist","施虐狂"},
            {"Undying","不死者"},
            {"Trader","交易者"},
            {"Goliath","巨人"},
            {"David","强者"},
    };
    
    IEnumerator LoadTxt()
    {
        WWW www=new WWW(Application.streamingAssetsPath + "/Achievements.txt");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(" Load Translations.txt error: " + www.error);
            yield break;
        }
        if (!string.IsNullOrEmpty(www.text))
        {
            Debug.Log(" Load Translations.txt Successfull");
            XmlDocument document = new XmlDocument();
            // With a null resolver, external resources referenced by the XML are not resolved.
            document.XmlResolver = null;
            document.LoadXml(www.text);
            // The root element must be named exactly AcievementsArray. If it is missing,
            // SelectSingleNode returns null and the next access throws.
            XmlNodeList nodeList = document.SelectSingleNode("AcievementsArray").ChildNodes;
            Debug.Log("nodeList  " + nodeList.Count);
            foreach (XmlNode xn in nodeList)
            {
                for (int i = 0; i < Achievements.Count; i++)
                {
                    // Each child is matched by its name attribute against the underscore-free
                    // Name. A match replaces the Description with the node's inner text, and
                    // children that match nothing are ignored.
                    if (Achievements[i].Name.ToString().Replace("_", " ") == xn.Attributes["name"].Value)
                    {
                        Achievements[i].Description = xn.InnerText;
                    }
                        
                }
            }
        }
        
    }

     
}
