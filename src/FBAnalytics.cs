/*
 * Component with empty Start and Update, adding no behavior.
 */
using UnityEngine;


public class FBAnalytics : MonoBehaviour {

    void Start() {
    }

    void Update() {

    }
}
