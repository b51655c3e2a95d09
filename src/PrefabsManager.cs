/*
 * Persistent singleton that exposes the StatusBar prefab. A later duplicate destroys itself in
 * Awake, so Link keeps the first instance.
 */
using UnityEngine;

public class PrefabsManager : MonoBehaviour
{
    #region Link
    public static PrefabsManager Link { get; private set; }

    // PrefabsManager is a common storage of store items
    void Awake()
    {
        if (Link)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Link = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion
    public GameObject StatusBar;
}
