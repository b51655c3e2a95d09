/*
 * Prepares the bots at Start. It loads nicknames from the BotNickNames XML resource, caches every
 * active object tagged Enemy, then spawns as many as the current game mode allows and deactivates
 * the rest. The cached pool keeps the deactivated bots, so a later SpawnAllEnemy call still sees
 * them.
 */
using System.Collections.Generic;

using UnityEngine;

public class EnemyManager : MonoBehaviour {
    internal GameObject[] PoolEnemy;
    internal List<string> EnemyNames;

    public static EnemyManager Link { get; private set; }

    void Awake() {
        Link = this;
    }

    void Start() {
        LoadEnemyNames();
        PoolEnemy = GameObject.FindGameObjectsWithTag("Enemy");
        SpawnAllEnemy();
    }

    public void SpawnAllEnemy() {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null) {
            playerObj.GetComponent<Player>().GetPlayerLevel();
        }
        int _countBots = GameConstants.GameMode_CountBot(GameMode.Link.GetGameMode());
        for (int i = 0; i < PoolEnemy.Length; i++) {
            // Pool entries at or past the mode's bot count (10 in Classic, 15 in Survive) are
            // switched off; the order FindGameObjectsWithTag returned decides which ones.
            if (i >= _countBots) {
                PoolEnemy[i].SetActive(false);
                continue;
            }
            Enemy enemy = PoolEnemy[i].GetComponent<Enemy>();
            enemy.EnemyIndexNumber = i;
            enemy.Spawn();
        }

    }


    void LoadEnemyNames() {
        EnemyNames = new List<string>();
        TextAsset xmlAsset = (TextAsset)Resources.Load("BotNickNames");
        System.IO.StringReader reader = new System.IO.StringReader(xmlAsset.text);
        System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched.
        xmldoc.XmlResolver = null;

        try {
            xmldoc.Load(reader);
            System.Xml.XmlNodeList nodes = xmldoc.GetElementsByTagName("Nickname");

            foreach (System.Xml.XmlNode node in nodes) {
                EnemyNames.Add(node.InnerText);
            }
        }
        catch (System.Exception e) {
            Debug.LogException(e);
        }
        finally {
            reader.Close();
            reader.Dispose();
        }

    }
}
