/*
 * Lets a caller deactivate the GameObject this component is attached to.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
	public void disableObject()
	{
		gameObject.SetActive(false);
	}
}
