/*
 * In the Editor only, loads build-index scene 0 when this Awake runs within 4 real seconds of
 * startup; otherwise it logs that time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorStartSceneController : MonoBehaviour {

    void Awake() {
        if (Application.isEditor) {
            if (Time.realtimeSinceStartup < 4) {
                SceneManager.LoadScene(0);
            }
            else {
                Debug.Log("realtimeSinceStartup " + Time.realtimeSinceStartup);
            }
        }


    }
    void Update() {

    }

}
