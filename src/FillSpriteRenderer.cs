/*
 * Resizes a sprite to a clamped 0–1 fraction of the width recorded in Awake and shifts it along
 * local x to match. Fill relies on Awake having run first.
 */
using UnityEngine;

public class FillSpriteRenderer : MonoBehaviour
{
    private SpriteRenderer _sprite;
    private float _startWidth;

    void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _startWidth = _sprite.size.x;
    }

    public void Fill(float amount)
    {
        if (amount < 0f)
        {
            amount = 0f;
        }

        if (amount > 1f)
        {
            amount = 1f;
        }

        var tr = transform;
        _sprite.size = new Vector2(_startWidth * amount, _sprite.size.y);

        var moveToScale = (_sprite.size.x / 2f);
        // X becomes (newWidth − startWidth) / 2. For example, a start width of 4 and amount 0.5
        // give width 2 and x −1.
        tr.localPosition = new Vector3((_startWidth / 2f - moveToScale) * -1f, tr.localPosition.y, tr.localPosition.z);
    }
}
