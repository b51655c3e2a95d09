/*
 * Rotates the player's body around Y while a press on the store panel is dragged sideways; a zero
 * first-touch position means no drag is in progress.
 */
using UnityEngine;

public class MI_StoreRotatePlayer : MonoBehaviour
{
    private Vector3 _firstTouchPosition;
    private Vector3 _lastPosition;
    private Player _player;
    private float _scrollSpeed = 300;

    private void Start()
    {
		Debug.Log ("MI_StoreRotatePlayer=============>");
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
    public void OnClickDownToPanel()
    {
        _firstTouchPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        _lastPosition = _firstTouchPosition;
    }
    public void OnClickUpToPanel()
    {
        _firstTouchPosition = Vector3.zero;
    }
    void Update()
    {
        if (_firstTouchPosition != Vector3.zero)
        {
            Vector3 actualPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            float distance = actualPosition.x - _lastPosition.x;
            // Each viewport width dragged turns the target yaw by 300 degrees, so a move of 0.01
            // to the right lowers it by 3. The Lerp factor, deltaTime times 600, is about 10 at 60
            // fps and is clamped to 1, so the body reaches the target within that frame.
            _player.bodyTransform.rotation = Quaternion.Lerp(_player.bodyTransform.rotation, Quaternion.Euler(0f, _player.bodyTransform.eulerAngles.y - distance * _scrollSpeed, 0f), Time.deltaTime * 2f * _scrollSpeed);
            _lastPosition = actualPosition;
        }
    }
}
