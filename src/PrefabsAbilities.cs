/*
 * Persistent singleton holding the ability drum entries. Awake keeps the first instance and
 * destroys later duplicates, and DontDestroyOnLoad carries it across scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PrefabsAbilities : MonoBehaviour
{
    public AbilitiesElement[] PoolAbilitiesData;

    #region Link
    public static PrefabsAbilities Link { get; private set; }

    void Awake()
    {
        if (Link)
        {
            Object.DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void UpdateAbilitiesStatus(Player player)
    {
        for (int i = 0; i < PoolAbilitiesData.Length; i++)
        {
            // Statuses are copied by position, so AbilityStatus needs at least as many entries as
            // PoolAbilitiesData, in the same order.
            PoolAbilitiesData[i].Status = (StoreDrum.eElementStatus) player.Abilities.AbilityStatus[i];
        }
    }
    
    public List<IDrumElement> GetMonsterAbilities()
    {
        List<IDrumElement> monsterAbilities = new List<IDrumElement>();
        foreach (AbilitiesElement ability in PoolAbilitiesData)
        {
            monsterAbilities.Add(ability);
        }
        return monsterAbilities;
    }
    #endregion
}
