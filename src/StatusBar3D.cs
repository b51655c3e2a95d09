/*
 * Keeps a status display of health fill, nickname, debug text and an optional spinning icon.
 * StartLoad caches the transforms that LateUpdate and the icon rotation use, so it must run first.
 * LateUpdate negates the parent's local yaw each frame, so a parent at 90 degrees puts the bar at
 * -90. The icon spins only while outside code calls FrameUpdate, from RotateIcon until
 * StopRotateIcon, which zeroes its rotation.
 */
using UnityEngine;

public class StatusBar3D : MonoBehaviour, IStatusBar3D {

    public SpriteRenderer Icon;
    public TextMesh NickName;
    public TextMesh Debug;
    public FillSpriteRenderer HealthBarFill;
    public Transform TransformIcon;

    private bool _isRotate;
    private int _rotationAxis;
    private float _rotationStaticX = -1f;
    private float _rotationStaticY = -1f;
    private float _rotationStaticZ = -1f;
    private float _rotationSpeed = 0.5f;

    private Transform _parent;
    private Transform _transform;

    public void StartLoad() {
        _parent = transform.parent;
        _transform = transform;
        TransformIcon = Icon.transform;
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    void LateUpdate() {
        _transform.localEulerAngles = new Vector3(_transform.localEulerAngles.x, _parent.localEulerAngles.y * -1, _transform.localEulerAngles.z);

    }

    public void UpdateHealth(float health, float maxHealth) {
        // Fill receives health as a fraction of maxHealth, so maxHealth must be nonzero.
        HealthBarFill.Fill(health / maxHealth);

    }

    public void UpdateNickName(string newName) {
        NickName.text = newName;
    }

    public void UpdateDebug(string dbg) {
        Debug.text = dbg;
    }

    public void DebugSize(Vector3 botsize) {
        // Only sizes below 1 on x rescale the debug text, to size + 1 per axis, so (0.5, 0.5, 0.5)
        // becomes (1.5, 1.5, 1.5).
        if (botsize.x >= 1) return;
        Debug.transform.localScale = new Vector3(botsize.x + 1, botsize.y + 1, botsize.z + 1);
    }

    public void ShowIcon(Sprite sprite = null) {
        if (sprite != null)
            Icon.sprite = sprite;
        Icon.gameObject.SetActive(true);
    }

    public void HideIcon() {
        Icon.gameObject.SetActive(false);
    }

    public void FrameUpdate() {
        if (!_isRotate) return;

        // A value of -1 means not fixed, and the axis keeps the icon's current angle; any other
        // value pins the axis to it.
        float _axisX = _rotationStaticX != -1f ? _rotationStaticX : TransformIcon.transform.localEulerAngles.x;
        float _axisY = _rotationStaticY != -1f ? _rotationStaticY : TransformIcon.transform.localEulerAngles.y;
        float _axisZ = _rotationStaticZ != -1f ? _rotationStaticZ : TransformIcon.transform.localEulerAngles.z;

        // The chosen axis moves by _rotationSpeed degrees per call, not per second. A pinned
        // rotating axis is set to its value plus the speed each time and so stays put.
        switch (_rotationAxis) {
            case 0:
                TransformIcon.localEulerAngles = new Vector3(_axisX + _rotationSpeed, _axisY, _axisZ);
                break;
            case 1:
                TransformIcon.localEulerAngles = new Vector3(_axisX, _axisY + _rotationSpeed, _axisZ);
                break;
            case 2:
                TransformIcon.localEulerAngles = new Vector3(_axisX, _axisY, _axisZ + _rotationSpeed);
                break;
        }
    }

    public void RotateIcon(int axis, float staticX = -1f, float staticY = -1f, float staticZ = -1f, float rotationSpeed = 2.5f) {
        if (axis < 0 || axis > 2)
            axis = 1;

        _isRotate = true;
        _rotationAxis = axis;
        _rotationStaticX = staticX;
        _rotationStaticY = staticY;
        _rotationStaticZ = staticZ;
        _rotationSpeed = rotationSpeed;
    }

    public void StopRotateIcon() {
        _isRotate = false;
        _rotationStaticX = -1f;
        _rotationStaticY = -1f;
        _rotationStaticZ = -1f;
        TransformIcon.localEulerAngles = Vector3.zero;
    }
}
