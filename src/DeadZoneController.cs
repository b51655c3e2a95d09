/*
 * Runs a timed hazard zone. After timeWarningZone seconds it turns lethal, and after timeDeathZone
 * more seconds it destroys itself and sets the spawner's respawn flag; the second coroutine starts
 * only when the first ends. While the zone is tagged DeathZone, a Player or Enemy staying in its
 * trigger during the Game status deletes the zone through the spawner and is reported dead, with
 * this zone as the damage reason. Touching a WarningZone trigger destroys the zone at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeadZoneController : MonoBehaviour, IDamageReason {
    SpriteRenderer sprite;

    public float timeWarningZone;
    public float timeDeathZone;

    void Start() {
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteSettings);
        sprite =GetComponent<SpriteRenderer>();
        StartCoroutine(startDeathPhase(timeWarningZone));
    }
    void Update() { }
    void OnTriggerEnter2D(Collider2D trigger) {
        if (trigger.tag == "WarningZone") {
            Destroy(this.gameObject);
        }


    }

    void ActivateDeadFase() {
        // OnTriggerStay checks this tag, so the zone cannot kill before this runs.
        this.gameObject.tag = "DeathZone";
        this.GetComponent<Animator>().enabled = false;
        sprite.color = new Color(0.2f, 0, 0.4f, 0.5f);
    }

    IEnumerator startDeathPhase(float time) {
        yield return new WaitForSeconds(time);
        ActivateDeadFase();

        StartCoroutine(endDeathPhase(timeDeathZone));
    }


    IEnumerator endDeathPhase(float time) {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so this line still runs.
        SpawnerDeadZone.Link.respawn = true;
    }

    void HandleRemoteSettings() {
    }

    void OnDestroy() {
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteSettings);
    }

    void OnTriggerStay(Collider coll) {
        if (tag == "DeathZone") {
            if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Enemy") {
                if (GameManager.Link.GetGameStatus() != GameManager.eGameStatus.Game) {
                    return;
                }
                SpawnerDeadZone.Link.DeleteDeadZone();

                Monster monsterKilledByDeadZone = coll.gameObject.GetComponent<Monster>();
                DelegatesManager.OnMonsterDeath(monsterKilledByDeadZone, this);

            }
        }
    }

    public string GetDamageReason() {
        return "Death zone has killed you!";
    }
    public string GetDamagerName() {
        return "Death zone";
    }


}
