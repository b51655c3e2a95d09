using UnityEngine;

//In world space we must use this coord
// Local used in case child rely on parent
public class WorldCoordinate
{
	/// <summary>
	/// World space is the default; Local is for children positioned relative to a parent.
	/// </summary>
	public const short World = 0;
	public const short Local = 1;
}
