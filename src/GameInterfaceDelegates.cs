/*
 * Static delegate fields serving as global UI events for store drum selection, buff start, end and
 * timer, improve-parameter changes, DNA and level updates, and game-mode timer ticks. Subscribers
 * attach with +=; a field stays null until one does, and invoking a null delegate throws, so
 * whoever raises an event must check it first.
 */
using UnityEngine;

public class GameInterfaceDelegates : MonoBehaviour {

    public delegate void D_DrumSelected(StoreDrum drum);
    public static D_DrumSelected OnDrumChangedElement;
	public static D_DrumSelected OnDrumSelectElement;
	public static D_DrumSelected OnDrumSelectedElement;
	public static D_DrumSelected OnDrumDeselectedElement;

    public delegate void D_BuffChangeStatus(Monster monster, int buffID);
    public static D_BuffChangeStatus OnBuffActivated;
    public static D_BuffChangeStatus OnBuffDeactivated;

    public delegate void D_BuffUpdateTime(Monster monster, int buffID, float time, float duration);
    public static D_BuffUpdateTime OnBuffUpdateTime;

	public delegate void D_ImproveParamsUpdate(ImproveParams.ImproveParamTypes type);
	public static D_ImproveParamsUpdate OnImproveParamsUpdate;

	public delegate void D_DNAUpdated();
	public static D_DNAUpdated OnDNAUpdated;
	public static D_DNAUpdated OnLVLUpdated;

    public delegate void D_GameModeTimer(int time);
    public static D_GameModeTimer OnGameModeTimerUpdate;
}
