using UnityEngine;

namespace CnControls
{
	/// <summary>
	/// A flags enum: Both equals 3, so test a value with a bitwise AND.
	/// </summary>
	[System.Flags]
	public enum ControlMovementDirection
	{
        Horizontal = 1 << 0,
        Vertical = 1 << 1,
        Both = Horizontal | Vertical,
	}
}
