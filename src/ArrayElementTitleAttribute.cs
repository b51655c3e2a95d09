/*
 * Unity property attribute that holds one string, the name passed to its constructor, in Varname.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ArrayElementTitleAttribute : PropertyAttribute {
    public string Varname;

    public ArrayElementTitleAttribute(string ElementTitleVar) {
        Varname = ElementTitleVar;
    }
}
