/*
 * A 3D status bar that can be shown or hidden and updates health, nickname and debug output. It
 * can also show, hide and rotate an icon sprite.
 */
using UnityEngine;

interface IStatusBar3D
{
    //Main
    void Hide();
    void Show();

    //Health
    void UpdateHealth(float health, float maxHealth);

    //Name
    void UpdateNickName(string newName);

    //Debug
    void UpdateDebug(string dbg);
    void DebugSize(Vector3 size);

    //Icon
    void ShowIcon(Sprite sprite = null);
    void HideIcon();
    void RotateIcon(int axis, float staticX = -1, float staticY = -1, float staticZ = -1, float _rotationSpeed = 0.5F);
    void StopRotateIcon();
}
