/*
 * An editor-only tuning aid that copies the inspector's improvement sliders and chosen skin parts
 * onto the linked player every frame, and offers a context-menu action that plays a death
 * animation pair.
 */
using UnityEngine;

public class PlayerDebugger : MonoBehaviour
{
    public Player player;
    [Range(0, 100)] public int imprSpeed;
    [Range(0, 100)] public int imprDamage;
    [Range(0, 100)] public int imprHealth;
    public ActiveMonsterSkinElement ForeLimbs;
    public ActiveMonsterSkinElement Body;
    public ActiveMonsterSkinElement HindLimbs;
    public Animator WormAnim;
    public Animator PlayerAnim;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Outside the editor nothing is applied; inside it, these values overwrite the player's
        // improvements and skin on every frame, so changes made elsewhere are replaced.
        if (Application.isEditor)
        {
            player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Damage, imprDamage);
            player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.MaxHealth, imprHealth);
            player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Speed, imprSpeed);
            player.Skin.PutOnBody(Body.SkinCategory, Body.SkinType, Body.SkinIndex, false);
            player.Skin.PutOnForeLimbs(ForeLimbs.SkinCategory, ForeLimbs.SkinType, ForeLimbs.SkinIndex, false);
            player.Skin.PutOnHindLimbs(HindLimbs.SkinCategory, HindLimbs.SkinType, HindLimbs.SkinIndex, false);

        }
    }

    [ContextMenu("Play anim")]
    public void PlayerAnimation()
    {
        WormAnim.SetTrigger("Eat");
        PlayerAnim.speed = 1.0f;
        PlayerAnim.SetTrigger("DeathInWorm");
        // Pauses the editor right after the triggers are set, so the first animation frames can be
        // inspected.
        Debug.Break();
    }

}
