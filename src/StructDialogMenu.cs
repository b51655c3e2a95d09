/*
 * Holds the inspector-assigned parts of a dialog: its root, container, text label, image objects
 * and OK and Cancel buttons.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct StructDialogMenu
{
	public GameObject ObjectMenu;
	public GameObject ObjectContainer;
    public TMPro.TextMeshProUGUI Text;
    public List<GameObject> objImage;
	public GameObject OkButton;
	public GameObject CancelButton;
}
