/*
 * An entry of a StoreDrum: its icon sprite, integer cost and StoreDrum.eElementStatus.
 */
using UnityEngine;

public interface IDrumElement
{
    Sprite GetIcon();

    int GetCost();

    StoreDrum.eElementStatus GetStatus();
}
