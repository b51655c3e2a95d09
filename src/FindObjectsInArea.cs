/*
 * Periodically scans a sphere around this object and passes what it finds to the detection handler
 * of the SporeAI.Handler on the same object. Every 0.4 s of accumulated frame time, the scan
 * collects all colliders within 15 units and skips those on this object. It wraps each remaining
 * collider's object in a DetectedObject with its distance and hands over the list, which may be
 * empty. DetectedObject equality and hashing follow the wrapped GameObject by reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectedObject {
    public GameObject gameObject;
    public float distance;

    public override bool Equals(object obj) {
        DetectedObject other = obj as DetectedObject;
        if (other == null) {
            return false;
        }
        // A wrapper with no GameObject equals nothing, not even itself.
        if (gameObject == null) {
            return false;
        }
        if (ReferenceEquals(gameObject, other.gameObject)) {
            return true;
        }
        return false;
    }
    public override int GetHashCode() {
        return ReferenceEquals(gameObject, null) ? 0 : gameObject.GetHashCode();
    }
}

public class FindObjectsInArea : MonoBehaviour {
    private IDetectionAreaHandler mainObject;
    private static float checkPeriodicity = 0.4f;
    private float _timer;
    public static float maximumDetectionZone = 15f;


    private Transform _transform;

    void Start() {

        mainObject = this.GetComponent<SporeAI.Handler>().DetectionAreaHandler;
        _transform = transform;

    }

    void Update() {

        if (_timer >= checkPeriodicity) {
            CollisionChecker();
            _timer = 0.0f;
        }
        _timer += Time.deltaTime;
    }

    private void CollisionChecker() {
        if (this.mainObject == null) {
            Debug.LogError("Detection handler was not found");
            return;
        }

        // Each collider yields its own entry, so an object with two colliders in range is reported
        // twice; positions and distances use localPosition.
        Collider[] collidersInCircle = Physics.OverlapSphere(_transform.localPosition, maximumDetectionZone);

        List<DetectedObject> collidersDetected = new List<DetectedObject>();

        for (int i = 0; i < collidersInCircle.Length; i++) {
            if (this.gameObject == collidersInCircle[i].gameObject) {
                continue;
            }
            DetectedObject detection = new DetectedObject();
            detection.gameObject = collidersInCircle[i].gameObject;
            detection.distance = Vector3.Distance(_transform.localPosition, detection.gameObject.transform.localPosition);
            collidersDetected.Add(detection);
        }

        this.mainObject.ReceiveDetectedObjects(collidersDetected);
    }
}
