// Stand-in for the CN Controls on-screen joystick: a drag from the press point sets the Horizontal
// and Vertical axes (-1..1); letting go sets them back to 0.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    /// <summary>
    /// Unlike the CN Controls joystick, it implements no pointer handler interfaces and moves no
    /// stick graphic; only direct calls to OnDrag and OnPointerUp change the axes.
    /// </summary>
    public class SimpleJoystick : MonoBehaviour
    {
        public float MovementRange = 50f;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;

        VirtualAxis _horizontal;
        VirtualAxis _vertical;

        void OnEnable()
        {
            _horizontal = _horizontal ?? new VirtualAxis(HorizontalAxisName);
            _vertical = _vertical ?? new VirtualAxis(VerticalAxisName);
            CnInputManager.RegisterVirtualAxis(_horizontal);
            CnInputManager.RegisterVirtualAxis(_vertical);
        }

        void OnDisable()
        {
            OnPointerUp(null);
            CnInputManager.UnregisterVirtualAxis(_horizontal);
            CnInputManager.UnregisterVirtualAxis(_vertical);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = (eventData.position - eventData.pressPosition) / MovementRange;
            if (offset.magnitude > 1f) offset = offset / offset.magnitude;
            if ((JoystickMoveAxis & ControlMovementDirection.Horizontal) != 0) _horizontal.Value = offset.x;
            if ((JoystickMoveAxis & ControlMovementDirection.Vertical) != 0) _vertical.Value = offset.y;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_horizontal != null) _horizontal.Value = 0f;
            if (_vertical != null) _vertical.Value = 0f;
        }
    }
}
