/*
 * Binds this 3D status bar to its child health fill, name, debug text and icon, found by tag on
 * Awake before StartLoad, then refreshes it each frame through FrameUpdate.
 */
using UnityEngine;
public class MonsterStatusBar : StatusBar3D
{


    void Awake()
    {
        Load();
        StartLoad();
    }



    void Update()
    {
        FrameUpdate();
    }



    public void Load()
    {
        HealthBarFill = Helper.FindComponentInChildWithTag<FillSpriteRenderer>(transform, "StatusBar_HealthFill");
        NickName = Helper.FindComponentInChildWithTag<TextMesh>(transform, "StatusBar_Name");
        Debug = Helper.FindComponentInChildWithTag<TextMesh>(transform, "StatusBar_Debug");
        Icon = Helper.FindComponentInChildWithTag<SpriteRenderer>(transform, "StatusBar_Icon");

        // The debug text stays visible only when parameters above monsters are enabled.
        if (Debug != null && !GameConstants.VisibleParamsAboveMonsters)
            Debug.gameObject.SetActive(false);
    }

    
}
