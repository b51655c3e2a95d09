/*
 * Caches the remote enemyBitesFrequency value, reading it in Start and again on each
 * RemoteSettings.Updated event. Link points to the instance that awoke last.
 */
using UnityEngine;

public class RemoteSettingsHelper : MonoBehaviour{

	public static RemoteSettingsHelper Link;
	
    #region RemoteSettings_Fields
    // Actual Settings
    private float enemyBitesFrequency;
	#endregion

	void Awake(){
		Link = this;
	}

    #region RemoteSettings_Functions
    void Start()
	{
		RemoteSettings.ForceUpdate ();

		// Subscribes before reading, so later updates refresh the cached value until OnDestroy
		// unsubscribes.
		RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler (GetValuesFromRS);
		GetValuesFromRS ();
	}

	void OnDestroy()
	{
		// A new delegate for the same method and instance compares equal to the one added, so this
		// removal takes effect.
		RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler (GetValuesFromRS);
	}

	void GetValuesFromRS()
	{		
		// GetFloat returns 0 when the key is not present.
		enemyBitesFrequency = RemoteSettings.GetFloat("enemyBitesFrequency");
	}

	public float GetEnemyBitesFrequency()
	{
		return enemyBitesFrequency;
	}
    #endregion
}
