/*
 * Debug panel that shows the player's current speed and damage bonuses every frame and lets
 * sliders set the speed and damage improve levels on the Player found by tag in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugImpro : MonoBehaviour {

    private Player player;

    public Slider sliderBody;
    public Slider sliderFL;
    public Slider sliderHL;
    public Slider sliderSpeed;
    public Slider sliderDamage;

    public Text txtDebugSpeedDamage;

	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	void Update () {

		if (player != null) {
            txtDebugSpeedDamage.text = "Speed: " + player.GetSpeedFromImprove() + "\nDamage: " + player.GetDamageFromImprove();
        }
	}

	public void ChangeBody ()
    {
    }

    public void ChangeFL ()
    {
    }

    public void ChangeHL()
    {
    }

	public void ChangeSpeed()
    {
        // The float slider value is truncated, so 3.7 sets level 3; these handlers rely on Start
        // having already found the player.
        player.ImproveParam.SetImproveParam (ImproveParams.ImproveParamTypes.Speed, (int)sliderSpeed.value);
    }

	public void ChangeDamage()
    {
        player.ImproveParam.SetImproveParam (ImproveParams.ImproveParamTypes.Damage, (int)sliderDamage.value);
    }
}
