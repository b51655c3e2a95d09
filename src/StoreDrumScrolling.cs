/*
 * Turns drags and one-step clicks into drum selection changes. The drag handlers set _DrumOffset,
 * the signed target distance in steps. Update moves _DrumPosition toward the absolute value of
 * that target and plays the scroll animation at that position. Each time the integer part of
 * _DrumPosition grows, it calls StoreDrum.OnChangedSelectedElement in the direction of the
 * offset's sign. At either end of the list, any move that would leave the range is refused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StoreDrumScrolling : MonoBehaviour
{
    Animator _animator;
    bool _IsDragging;
    StoreDrum _drum;

    /// <summary>
    /// Steps travelled so far, never negative; a positive _DrumOffset moves toward the next
    /// element.
    /// </summary>
    float _DrumPosition;
    float _DrumOffset;
    bool IsScrollToOneStep;
    float _scrollSpeed = 0.08f;
    Vector2 _CursorStartPosition = Vector2.zero;
    Vector2 _CursorLastPosition = Vector2.zero;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _drum = GetComponent<StoreDrum>();
    }

    public void OnBeginDrag()
    {
        _IsDragging = true;
        _DrumPosition = 0;
        _CursorLastPosition = Vector2.zero;
        IsScrollToOneStep = false;

        // Each drag restarts position and offset tracking from the pointer's local point in the
        // drum's rectangle.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.GetComponent<RectTransform>(), Input.mousePosition, GetComponentInParent<Canvas>().worldCamera, out _CursorStartPosition);
    }

    public void OnEndDrag()
    {
        _IsDragging = false;
    }

    public void OnDrag()
    {
        Vector2 _CursorCurrentPosition = Vector2.zero;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.GetComponent<RectTransform>(), Input.mousePosition, GetComponentInParent<Canvas>().worldCamera, out _CursorCurrentPosition))
        {
            return;
        }

        //Если направление изменилось
        if (_CursorLastPosition != Vector2.zero)
        {
            // Reversing direction restarts counting from the turning point, so the drum then moves
            // by the distance dragged since the reversal.
            if ((_CursorCurrentPosition.y - _CursorLastPosition.y > 0 && _DrumOffset < 0) ||
                    (_CursorCurrentPosition.y - _CursorLastPosition.y < 0 && _DrumOffset > 0))
            {
                _CursorStartPosition = _CursorLastPosition;
                _DrumPosition = 0;
            }
        }

        Vector2 _CursorDistanceVector = _CursorCurrentPosition - _CursorStartPosition;
        Vector2 _offset = CalculateOffset(_CursorDistanceVector);

        _DrumOffset = _offset.y;

        _CursorLastPosition = _CursorCurrentPosition;
    }

    /// <summary>
    /// Clears pending motion so the drum starts still when it is shown again.
    /// </summary>
    void OnDisable()
    {
        IsScrollToOneStep = false;
        _DrumOffset = 0;
        _CursorStartPosition = Vector2.zero;
        _DrumPosition = 0;
    }

    /// <summary>
    /// A click sets a target of exactly one step. Further clicks are ignored until Update finishes
    /// or refuses that step. isDown gives -1, which moves to the previous element.
    /// </summary>
    public void ScrollOnOneStep(bool isDown)
    {
        if (IsScrollToOneStep == true)
        {
            return;
        }
        _DrumPosition = 0;
        if (isDown)
        {
            _DrumOffset = -1;
        }
        else
        {
            _DrumOffset = 1;
        }
        IsScrollToOneStep = true;
    }

    void Update()
    {
        // Speed is set to 0 on every frame, and only ResetAllAnimation sets it to 1.
        _animator.SetFloat("Speed", 0);
        float _actualIndex = Mathf.Floor(_DrumPosition);

        // At the first element a negative offset, and at the last element a positive one, would
        // leave the list, so nothing moves.
        if (_drum.GetActualSelectElement() == 0 && _DrumOffset < 0
            || _drum.GetActualSelectElement() == _drum.MaximumDrumElement - 1 && _DrumOffset > 0)
        {
            // A refused one-step scroll ends that step, as a step carried out does.
            if (IsScrollToOneStep == true)
            {
                IsScrollToOneStep = false;
                _DrumOffset = 0;
                _DrumPosition = 0;
            }
            if (IsScrolledDown() || IsScrolledTop())
            {
                ResetAllAnimation();
                _animator.SetTrigger("EndAnimation");
            }
        }
        else
        {
            if (Mathf.Abs(_DrumOffset) > _DrumPosition)
            {
                _DrumPosition += GetRotationSpeed(Mathf.Abs(_DrumOffset) - _DrumPosition);
                PlayScrollAnimation();
                // Any movement cancels a try-on of the selected element.
                _drum.DeselectTryOnElement(_drum.GetActualSelectElement());
            }
            else if (IsScrolledDown() || IsScrolledTop())
            {
                if (_IsDragging == false)
                {
                    ResetAllAnimation();
                    _animator.SetTrigger("EndAnimation");
                }
            }

            // Crossing an integer moves the selection one step. A 100-unit upward drag gives
            // offset 2.5, which produces two steps.
            if (Mathf.Floor(_DrumPosition) > _actualIndex)
            {
                _drum.OnChangedSelectedElement((_DrumOffset > 0) ? 1 : -1);
                if (IsScrollToOneStep == true)
                {
                    IsScrollToOneStep = false;
                    _DrumOffset = 0;
                    _DrumPosition = 0;
                }
            }


        }
    }

    void PlayScrollAnimation()
    {
        if (_DrumOffset > 0)
        {
            _animator.Play("ScrollTop", 0, _DrumPosition);
        }
        else if (_DrumOffset < 0)
        {
            _animator.Play("ScrollDown", 0, _DrumPosition);
        }
    }

    /// <summary>
    /// Speed is proportional to the remaining distance, with a floor of 0.08 per frame, and is
    /// doubled while dragging. A remaining distance of 0.5 gives 0.04, which is raised to 0.08, or
    /// 0.16 during a drag.
    /// </summary>
    float GetRotationSpeed(float difference)
    {
        float _speed = _scrollSpeed * difference;
        if (_speed < _scrollSpeed)
        {
            _speed = _scrollSpeed;
        }
        if (_IsDragging)
        {
            _speed *= 2;
        }
        return _speed;
    }

    /// <summary>
    /// Every 40 local units of pointer travel make one step.
    /// </summary>
    Vector2 CalculateOffset(Vector2 delta)
    {
        Vector2 _offset = delta;
        _offset.y = _offset.y / 40;
        return _offset;
    }

    bool IsScrolledTop()
    {
        return _animator.GetCurrentAnimatorStateInfo(0).IsName("ScrollTop");
    }

    bool IsScrolledDown()
    {
        return _animator.GetCurrentAnimatorStateInfo(0).IsName("ScrollDown");
    }

    void ResetAllAnimation()
    {
        _animator.SetFloat("Speed", 1);
        _animator.ResetTrigger("Scroll_Top");
        _animator.ResetTrigger("Scroll_Down");
        _animator.SetTrigger("ReturnBack");
    }
}
