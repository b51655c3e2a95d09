using UnityEngine;

public class PlayerBuffs 
{
    Player _player;
    /// <summary>
    /// The DNA amount granted by the BonusDNA buff, which is set from remote settings.
    /// </summary>
    int BonusDNACount = GameConstants.defaultBuffBonusDNA;

    public PlayerBuffs(Player player)
    {
        LoadRemoteSettings();
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);

        GameInterfaceDelegates.OnBuffActivated += new GameInterfaceDelegates.D_BuffChangeStatus(OnPlayerTakeOnceDNABuff);
        _player = player;
    }

    /// <summary>
    /// Must be called when the player goes away, or the static event keeps this instance alive and
    /// it keeps granting DNA.
    /// </summary>
    public void Destroy()
    {
        GameInterfaceDelegates.OnBuffActivated -= new GameInterfaceDelegates.D_BuffChangeStatus(OnPlayerTakeOnceDNABuff);
    }

    void LoadRemoteSettings()
    {
        BonusDNACount = RemoteSettings.GetInt("BuffRock_BonusDNACount", GameConstants.defaultBuffBonusDNA);
        // The handler unsubscribes itself, so only the first remote update after construction is
        // applied.
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(LoadRemoteSettings);
    }

    public void OnPlayerTakeOnceDNABuff(Monster monster, int buffID)
    {
        if (!(monster is Player))
        {
            return;
        }

        if (buffID != (int)Buffs.BuffsTypes.BonusDNA)
        {
            return;
        }

        // Round and level counters are increased in every mode. Only Classic also adds the DNA to
        // the saved wallet directly.
        PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + BonusDNACount);
        PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + BonusDNACount);

        _player.PopUpCurrency.Show(true, Currency.eCurrency.DNA, _player.bodyTransform.position);

        if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Classic)
        {
            _player.PlayerData.AddPlayerDNA(BonusDNACount);
        }
        else
        {
            GameInterfaceDelegates.OnDNAUpdated.Invoke();
        }
    }
}
