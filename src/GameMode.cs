/*
 * Scene-persistent singleton that holds the chosen game mode and computes the Scavenger DNA
 * target; a second instance destroys itself in Awake. The target's start value and multiplier
 * default to 200 and 5 and are refreshed from RemoteSettings at Start and on each update.
 */
using UnityEngine;


public class GameMode : MonoBehaviour {
    public static GameMode Link { get; private set; }

    public enum eGameMode { Classic, Survive, Scavenger };

    private eGameMode Mode;

    int ScavengerNeedDNA_StartValue = 200;
    float ScavengerNeedDNA_Multiplier = 5f;

    void Awake() {
        if (Link) {
            DestroyImmediate(gameObject);
        }
        else {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start() {
        HandleRemoteUpdate();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void HandleRemoteUpdate() {
        ScavengerNeedDNA_StartValue = RemoteSettings.GetInt("Scavenger_NeedDNAStartValue", ScavengerNeedDNA_StartValue);
        ScavengerNeedDNA_Multiplier = RemoteSettings.GetFloat("Scavenger_NeedDNAMultiplier", ScavengerNeedDNA_Multiplier);
    }

    public void SetGameMode(eGameMode mode) {
        Mode = mode;
        PlayerPrefs.DeleteKey("Temp_NeedMoneyForWinScav");
    }

    public int GetNeedMoneyForWinScavengerMode(int playerLevel) {
        // With the defaults, level 10 needs 5 × 10 + 200 = 250; the float result is truncated.
        return (int)(ScavengerNeedDNA_Multiplier * playerLevel + ScavengerNeedDNA_StartValue);
    }

    public eGameMode GetGameMode() {
        return Mode;
    }
}
