/*
 * QuestPlatform passes the platform to PlayerQuest when the player-tagged collider enters its
 * trigger.
 */
using UnityEngine;

public class QuestPlatform : MonoBehaviour {
    void Start() {

    }
    void Update() {

    }

    void OnTriggerEnter(Collider col) {
        if ((col != null) && col.tag == "Player") {
            Player player = col.GetComponent<Player>();
            PlayerQuest.Link.OnPlayerEatQuestPlatform(player, this.gameObject);
        }
    }
}
