using UnityEngine;

public class CameraController : MonoBehaviour
{
    //Отслеживаемый объект
    private Transform trsPlayerTarget;
    //Трансформ камеры
    private Transform trsCamera;
    //Позиция камеры по оси Z
    private float cameraDistance ;  // Camera distanse

    
    // Use this for initialization
    void Start ()
    {
        trsPlayerTarget = GameObject.FindWithTag("Player").transform;
        trsCamera = gameObject.transform;
        // The starting z is kept as a fixed offset. The camera then follows the target in x and z
        // while its height never changes.
        cameraDistance = trsCamera.position.z;
    }
    //It is called after all Update functions have been called, so any camera updates will happen here. This is where camera following code should be put.
    void LateUpdate()
    {
        // Once the target is destroyed, the camera stops following instead of throwing.
        if (trsPlayerTarget == null) return;
        Vector3 position = new Vector3(trsPlayerTarget.position.x, trsCamera.position.y, trsPlayerTarget.position.z + cameraDistance);
        trsCamera.position = position;
    }
}
